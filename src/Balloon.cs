/*
 * Controls a balloon drawn with a Spine skeleton. Its public methods switch the looping movement
 * animations, and exploding spawns a box prefab once and destroys the balloon 0.3 seconds later.
 * The claimed flag links the two paths: it keeps the box from spawning twice and decides whether
 * the balloon is reported as ignored when it is removed. While the saved balloon count is 0, a
 * tutorial hand is shown, and the FirstBalloon tutorial is hidden on explode or removal.
 */
using DG.Tweening;
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Balloon : MonoBehaviour
{
    public GameObject boxPrefab;
    public SkeletonAnimation skeletonAnimation;
    public bool claimed = false;

    public GameObject handTuto;

    private void Awake()
    {
        gameObject.name = "Balloon";
    }

    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        handTuto.SetActive(GameManager._instance.state.totalBalloons == 0);
    }

    public void AnimationStartFalling()
    {
        skeletonAnimation.state.SetAnimation(0, "Falling", true);
    }
    public void AnimationStartLeftToRight()
    {
        // The turn animation plays first, and AddAnimation queues the MoveToRight loop to follow
        // it on the same track.
        skeletonAnimation.state.SetAnimation(0, "LeftToRight", true);
        skeletonAnimation.state.AddAnimation(0, "MoveToRight", true, 0);
    }

    public void AnimationStartMoveToRight()
    {
        skeletonAnimation.state.SetAnimation(0, "MoveToRight", true);
    }

    public void AnimationStartRightToLeft()
    {
        skeletonAnimation.state.SetAnimation(0, "RightToLeft", true);
        skeletonAnimation.state.AddAnimation(0, "MoveToLeft", true, 0);
    }

    public void AnimationStartMoveToLeft()
    {
        skeletonAnimation.state.SetAnimation(0, "MoveToLeft", true);
    }

    public void AnimationStartExplode()
    {
        skeletonAnimation.state.SetAnimation(0, "Explode", true);
        StartCoroutine(DestroyAfterSeconds(0.3f));
        JustExplode();
    }

    private IEnumerator DestroyAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        DestroyThis();
    }

    public void JustExplode()
    {
        if(GameManager._instance.state.totalBalloons == 0)
        {
            TutorialManager.instance.tutorials.ForEach(g => {
                if (g.tutorial == TutorialManager.Tutorial.FirstBalloon)
                {
                    ((TutorialFirstBalloon)g).Hide(true);
                }
            });
        }

        if (!claimed)
        {
            // The box is placed at the balloon's x and y with a fixed z.
            Instantiate(boxPrefab, new Vector3(transform.position.x, transform.position.y, -2.3f), transform.rotation);
            claimed = true;
        }
    }

    public void DestroyThis()
    {
        if (GameManager._instance.state.totalBalloons == 0)
        {
            TutorialManager.instance.tutorials.ForEach(g => {
                if (g.tutorial == TutorialManager.Tutorial.FirstBalloon)
                {
                    ((TutorialFirstBalloon)g).Hide(false);
                }
            });
        }

        Destroy(gameObject);
        // A balloon that is still unclaimed here was never exploded, so it is reported as having
        // left the screen and as ignored.
        if (!claimed)
        {
            AnalyticsEventLauncher.BalloonExitScreen(false, string.Empty);
            AnalyticsEventLauncher.BalloonIgnored();
        }
    }

}
