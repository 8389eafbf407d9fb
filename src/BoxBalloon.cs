/*
 * Animates a falling balloon box with a Spine skeleton. Start zeroes its rigidbody velocity. The
 * first collision with a CoinFloor-tagged object switches it to the looping Stand animation,
 * passes its position to GameManager.ClaimFairy and destroys it 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

using Spine;

using Spine.Unity;

public class BoxBalloon : MonoBehaviour {


    public SkeletonAnimation skeletonAnimation;

	void Start () {
        Vector3 targetPosition = this.transform.position;
        targetPosition.Set(this.transform.position.x, this.transform.position.y, 0);

        skeletonAnimation = this.GetComponent<SkeletonAnimation>();
        this.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }


    public void AnimationStartFalling()
    {
        skeletonAnimation.state.SetAnimation(0, "Falling", true);
    }


    public void AnimationStartStanding()
    {
        skeletonAnimation.state.SetAnimation(0, "Stand", true);
    }
  

    /// <summary>
    /// Set on the first floor hit so that collisions during the 1.5-second wait before destruction
    /// do not claim again.
    /// </summary>
    public bool claimed = false;
    public void OnCollisionEnter(Collision other)
    {

        if (!claimed)
        {
            if (other.gameObject.tag == "CoinFloor")
            {
                AnimationStartStanding();

                GameManager._instance.ClaimFairy(this.transform.position);
                StartCoroutine(DestroyAfterSeconds(1.5f));
                claimed = true;
            }
        }

      
    }


    IEnumerator DestroyAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        DestroyThis();
    }

    public void DestroyThis()
    {
        Destroy(this.gameObject);
    }


}
