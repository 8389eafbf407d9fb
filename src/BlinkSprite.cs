/*
 * Makes a sprite flash at random: it stays invisible for 3 to 15 seconds, snaps to full opacity,
 * then fades out with DOTween, forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BlinkSprite : MonoBehaviour {

    SpriteRenderer SR;

    void Start() {
        SR = GetComponent<SpriteRenderer>();
        StartCoroutine(Blink());
    }

    IEnumerator Blink() {
        // One float argument selects the float overload, so this first delay is any value from 1
        // to 2 seconds.
        yield return new WaitForSeconds(Random.Range(1, 2f));
        while(true) {
            Color col = SR.color;
            col.a = 0;
            SR.color = col;
            yield return new WaitForSeconds(Random.Range(3, 15f));
            col = SR.color;
            col.a = 1;
            SR.color = col;
            col.a = 0;
            SR.DOColor(col, Random.Range(0.1f, 0.3f));
            // The fade lasts at most 0.3 s, so it has finished before the loop sets alpha to 0
            // again.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
