/*
 * A standalone test driver for the character's Spine clips. Pressing Q steps through the same five
 * attack clips and halo effects that Yami uses, and idle and run can be set directly. Unlike Yami,
 * it has no prestige guard. It spawns halos at the world origin without a parent and sets idle and
 * run without clearing tracks first.
 */
using UnityEngine;
using Spine.Unity;

public class YamiTest : MonoBehaviour {

    public SkeletonAnimation skeletonAnimation;
    public int attacksCount;
    public GameObject halo1, halo2, halo3, halo4, halo5;
    public bool running;


    void Start() {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }


    public void AnimationStartIdle() {
        skeletonAnimation.state.SetAnimation(0, "IDLE", true);
    }


    public void AnimationStartAttack() {
        // The counter wraps into 0 to 4, so successive calls play ATAQUE1 through ATAQUE5 and then
        // start over. After five presses the counter is 5, and the next call maps it back to 0.
        attacksCount %= 5;
        switch (attacksCount)
        {
            case 0:
                if (skeletonAnimation == null)
                {
                    Debug.LogError("NULL!");
                }
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE1", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                // The halo stays at the world origin with no parent and is removed after one
                // second.
                GameObject halo = Instantiate(halo1, new Vector3(0f, 0f, 0f), transform.rotation);
                halo.SetActive(true);
                Destroy(halo, 1.0f);

                break;
            case 1:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE2", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo2, new Vector3(0f, 0f, 0f), transform.rotation);
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;

            case 2:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE3", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo3, new Vector3(0f, 0f, 0f), transform.rotation);
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;

            case 3:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE4", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo4, new Vector3(0f, 0f, 0f), transform.rotation);
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;

            case 4:
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "ATAQUE5", true);
                skeletonAnimation.state.AddAnimation(0, "IDLE", true, 0.0f);

                halo = Instantiate(halo5, new Vector3(0f, 0f, 0f), transform.rotation);
                halo.SetActive(true);

                Destroy(halo, 1.0f);
                break;
            default:
                Debug.LogError("Yami.AnimationStartAttack(): attacksCount invalid!");
                break;
        }

        attacksCount++;
    }


    public void AnimationStartRun() {
        skeletonAnimation.state.SetAnimation(0, "CORRER", true);
    }


    void Update() {

        // Logs on every frame while the animation reference is missing, which makes a failed
        // GetComponent in Start visible.
        if (skeletonAnimation == null)
        {
            Debug.LogError("NULL!");
        }

        // GetKeyDown is true only on the frame the key goes down, so holding Q triggers one
        // attack.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            AnimationStartAttack();
        }
    }
}
