/*
 * Drives one monster's Spine model. On appearance it shows the renderer, sets the localized name
 * label, resets its shader fade and colour, plays a roar in boss fights and scales itself by game
 * level. Damage and death calls play random sounds and clips. Update eases the _TextureFade and
 * _Color material values toward their targets each frame, slowly after death and almost at once
 * otherwise, and spawns smoke once per death.
 */
#pragma warning disable 0168

using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using SmartLocalization;

public class Monster : MonoBehaviour {

    //------------------------REFERENCIAS Y SONIDOS------------------------------------
    public SkeletonAnimation skeletonAnimation;
    public string monsterNameKey = "Basic Monster";
    public List<AudioSource> HitSounds;
    public List<AudioSource> DeathSounds;
    public AudioSource ApparitionSound;


    //------------------------INNER ANIMATOR VIEW--------------------------------------
    [HideInInspector]
    public float WhiteFadeValue;
    [HideInInspector]
    public Color FinalColorValue;
    public bool dead;


    float currentWhiteFadeValue;
    Color currentFinalColorValue;
    bool roarSoundOnStart;
    [System.NonSerialized]
    public Vector3 LocalFirstScale;
    bool smokeInstantiated;


    public void Awake() {
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        // ChangeScale always multiplies this stored base, so repeated calls do not compound.
        LocalFirstScale = transform.localScale;
    }


    public void Start() {
        LocalFirstScale = transform.localScale;


        ApparitionThings();

    }

    /// <summary>
    /// Resets the death flag, fade targets and smoke flag, so calling it again readies the same
    /// object for a new appearance.
    /// </summary>
    public void ApparitionThings()
    {
        GetComponent<MeshRenderer>().enabled = true;
        GameManager._instance.UIcontroller.NameMonsterText.text = LanguageManager.Instance.GetTextValue(monsterNameKey);




        WhiteFadeValue = 0.0f;
        currentWhiteFadeValue = WhiteFadeValue;
        FinalColorValue = Color.white;
        currentFinalColorValue = FinalColorValue;

        if(roarSoundOnStart || GameManager._instance.fightingAgainstBoss)
            ApparitionSound.Play();

        ChangeScale();
        dead = false;
        smokeInstantiated = false;
    }

    /// <summary>
    /// Above level 100 the factor rises linearly from 0.8 to 1 over 500 levels. Level 350 gives t =
    /// 0.5 and a factor of 0.9; level 600 and up gives 1. Levels 41 to 100 use 0.8 and lower levels
    /// use 0.7.
    /// </summary>
    public void ChangeScale() {
        if(GameManager._instance.level > 100){
            float mult = Mathf.Lerp(0.8f, 1f, (float)(GameManager._instance.level-100) / 500f);
            mult = Mathf.Min(mult, 1f);
            transform.localScale = LocalFirstScale * mult;
        }else{
            transform.localScale = LocalFirstScale * (GameManager._instance.level > 40 ? 0.8f : 0.7f);
        }
    }

    public void PlayApparitionSound()
    {
        ApparitionSound.Play();
    }



    public void PlaySoundHit()
    {
        if (HitSounds.Count > 0)
        {
            HitSounds[Random.Range(0, HitSounds.Count)].Play();
        }
    }





    //------------ANIMATIONS--------------//
    public void AnimationStartDamaged() {
        // Clearing the tracks lets a hit restart the damaged clip mid-animation; IDLE is queued to
        // loop once that clip ends.
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "DAMAGED", false);
        skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);
    }


    public void AnimationStartIdle() {
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "IDLE", true);
    }



    public void Die() {
        dead = true;
        // Sets the target that Update eases toward while dead.
        WhiteFadeValue = 1f;
        if (DeathSounds.Count > 0)
            DeathSounds[Random.Range(0, DeathSounds.Count)].Play();
        
    }


    void Update() {

        if (dead){
            // While dead, each frame covers 10% of the remaining gap. From 0 toward 1 the fade
            // reads 0.1, 0.19, 0.271 and so on, and it first passes 0.5 on the seventh frame, when
            // the smoke spawns.
            foreach(Material m in skeletonAnimation.GetComponent<Renderer>().materials){
                if (m.HasProperty("_TextureFade")){
                    m.SetFloat("_TextureFade", Mathf.Lerp(currentWhiteFadeValue, WhiteFadeValue, 0.1f));
                    currentWhiteFadeValue = m.GetFloat("_TextureFade");
                    m.SetColor("_Color", Color.Lerp(currentFinalColorValue, FinalColorValue, 0.1f));
                    currentFinalColorValue = m.GetColor("_Color");

                    if(!smokeInstantiated && Mathf.Abs(m.GetFloat("_TextureFade") - WhiteFadeValue) < .5f){
                        GameManager._instance.InstantiateSmoke();
                        // The flag limits smoke to one per death until ApparitionThings resets it.
                        smokeInstantiated = !smokeInstantiated;
                    }
                }
            }
        }else{
            // While alive, a factor of 0.9 per frame brings each material to its target almost
            // immediately.
            foreach (Material m in skeletonAnimation.GetComponent<Renderer>().materials){
                if (m.HasProperty("_TextureFade")){
                    m.SetFloat("_TextureFade", Mathf.Lerp(currentWhiteFadeValue, WhiteFadeValue, 0.9f));
                    currentWhiteFadeValue = m.GetFloat("_TextureFade");
                    m.SetColor("_Color", Color.Lerp(currentFinalColorValue, FinalColorValue, 0.9f));
                    currentFinalColorValue = m.GetColor("_Color");
                }
            }
        }
    }
}
