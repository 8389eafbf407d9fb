/*
 * Animates the player character's Spine model: a five-step attack cycle with one halo effect per
 * step, idle and run states, level-up particles and the prestige sequence. Update switches between
 * run and idle when GameManager's levelRotationAchieved flag flips. Once isPretigioTime is set,
 * the state calls are ignored and the materials fade toward white. StartAnimationPrestigio sets
 * that flag, lifts the character with a DOTween move and hands over to the UI controller when the
 * move ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;



public class Yami : MonoBehaviour {

    public GameManager gManager;


    //------------ANIMATION VARIABLES------------
    [HideInInspector]
    public Vector3 firstPosition;
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Taken modulo 5 before use, so the counter can keep growing and still pick a valid step.
    /// </summary>
    public int attacksCount;
    public GameObject halo1, halo2, halo3, halo4, halo5;


    //------------PRESTIGE ANIMATION VARIABLES------------
    public bool isPretigioTime;
    [HideInInspector]
    public float WhiteFadeValue;
    [HideInInspector]
    public Color FinalColorValue;
    float currentWhiteFadeValue;
    Color currentFinalColorValue;

    public bool running;

    //------------FX------------
    public GameObject LevelUpParticles;
    public GameObject Sombra;
    public GameObject PrestigioFX;


    public int second = 1;

    #region Initialization
    private void Start() {
        firstPosition = transform.position;
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        WhiteFadeValue = 0.0f;
        currentWhiteFadeValue = WhiteFadeValue;
        FinalColorValue = Color.white;
        currentFinalColorValue = FinalColorValue;

        StartCoroutine(SearchXtrails());

    }
    #endregion


    #region Animations Start
    System.Collections.IEnumerator SearchXtrails() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    System.Collections.IEnumerator destroyXTrail() {
        yield return new WaitForSeconds(second);
    }
    #endregion


    #region Animations State
    public void AnimationStartIdle() {
        if (isPretigioTime)
            return;
        Sombra.SetActive(true);
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "IDLE", true);
    }

    public void AnimationStartAttack() {
        if (isPretigioTime)
            return;

        Sombra.SetActive(true);
        // A counter of 7 becomes 2 and plays ATAQUE3. The increment below then makes it 3, so the
        // next call plays ATAQUE4.
        attacksCount %= 5;
        switch (attacksCount){
            case 0:
                if (skeletonAnimation == null){
                    Debug.LogError("NULL!");
                }
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE1", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                // Parenting the halo and zeroing its local position puts it on the character
                // whatever spawn point was passed; Destroy removes it after one second.
                GameObject halo = Instantiate(halo1, Vector2.up * 0.3f, transform.rotation);
                halo.transform.parent = transform;
                halo.transform.localPosition = Vector2.zero;
                halo.SetActive(true);
                Destroy(halo, 1.0f);

                break;
            case 1:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE2", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo2, Vector2.up * 0.3f, transform.rotation);
                halo.transform.parent = transform;
                halo.transform.localPosition = Vector2.zero;
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;

            case 2:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE3", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo3, Vector2.up * 0.3f, transform.rotation);
                halo.transform.parent = transform;
                halo.transform.localPosition = Vector2.zero;
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;

            case 3:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE4", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo4, Vector2.up * 0.3f, transform.rotation);
                halo.transform.parent = transform;
                halo.transform.localPosition = Vector2.zero;
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;

            case 4:
                skeletonAnimation.state.SetAnimation(0, "ATAQUE5", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo5, Vector2.up * 0.3f, transform.rotation);
                halo.transform.parent = transform;
                halo.transform.localPosition = Vector2.zero;
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;
            default:
                Debug.LogError("Yami.AnimationStartAttack(): attacksCount invalid!");
                break;
        }

        // Incremented after the switch, so the stored value, once wrapped, names the next step.
        attacksCount++;
    }



    public void AnimationStartRun() {
        if (isPretigioTime)
            return;

        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "CORRER", true);
    }
    #endregion


    #region Graphics related

    void Update() {

        // In prestige mode the effect object is enabled each frame, and each material eases 10% of
        // the way toward the white targets per frame.
        if (isPretigioTime){
            PrestigioFX.SetActive(true);
            foreach (Material m in skeletonAnimation.GetComponent<Renderer>().materials){
                if (m.HasProperty("_TextureFade")){
                    m.SetFloat("_TextureFade", Mathf.Lerp(currentWhiteFadeValue, WhiteFadeValue, 0.1f));
                    currentWhiteFadeValue = m.GetFloat("_TextureFade");
                    m.SetColor("_Color", Color.Lerp(currentFinalColorValue, FinalColorValue, 0.1f));
                    currentFinalColorValue = m.GetColor("_Color");
                }
            }

        }else{
            // The running flag changes the clip only on a transition, so SetAnimation is not
            // restarted every frame. Reaching the level rotation switches to idle once, and losing
            // it switches to run once.
            if (GameManager._instance.levelRotationAchieved){
                if (running){
                    running = false;
                    AnimationStartIdle();
                }
            }else{
                if (!running){
                    running = true;
                    AnimationStartRun();
                }
            }
        }
    }
    #endregion


    #region Particles and Effects
    /// <summary>
    /// Plays PW1 once and then loops IDLE; unlike the state calls, it does not check
    /// isPretigioTime.
    /// </summary>
    public void AnimationStartPW1() {
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "PW1", false);
        skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0f);
    }

    internal void LevelUp() {
        // Parenting the particles with zero offset and unit scale makes them follow the character
        // at its own size.
        GameObject go = Instantiate(LevelUpParticles);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }
    #endregion


    #region Prestige
    /// <summary>
    /// The flag is set before the clip starts, so the prestige branch of Update and the state
    /// guards take over immediately. WhiteFadeValue 1 is the target of that fade. The UI prestige
    /// animation starts only after the 4-second, 1.3-unit upward move completes.
    /// </summary>
    public void StartAnimationPrestigio() {
        GameManager._instance.UIcontroller.PrestigioFadeWhite_Animator.gameObject.SetActive(true);
        Sombra.SetActive(false);
        isPretigioTime = true;

        WhiteFadeValue = 1.0f;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "PRESTIGIO", false);
        skeletonAnimation.state.AddAnimation(0, "PRESTIGIOIDLE", true, 0.0f);

        transform.DOMove(transform.position + Vector3.up * 1.3f, 4f).OnComplete(()=>{
            GameManager._instance.UIcontroller.StartAnimation_Prestigio();
        });
    }
    #endregion

}
