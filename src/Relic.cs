/*
 * A relic pickup that GetCoin collects, either when called directly or six seconds after Start,
 * whichever comes first. Collection adds value to GameManager's relics, then flies the relic along
 * a curve to DragonEyeSink. DestroyThis then spawns particles there and destroys the relic.
 * Landing on CoinFloor shows a half-transparent shadow and moves the relic to a fixed depth.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Relic : MonoBehaviour
{
    public double value;

    public GameObject shadow;
    public GameObject GoldParticle;

    bool alreadyGetted = false;

    void Start()
    {
        // The first child is taken as the shadow, overwriting any inspector value.
        shadow = transform.GetChild(0).gameObject;
        StartCoroutine(AutoGetCoin(6.0f));
    }

    public void GetCoin()
    {
        // A tap and the six-second timer may both call this; only the first one counts.
        if (alreadyGetted) return;
        alreadyGetted = true;
        // Value is zeroed after adding, so DestroyThis adds nothing.
        GameManager._instance.relics += value;
        value = 0;
        GameManager._instance.PlayTakeCoinSound();
        Vector3[] path = new Vector3[2];
        path[1] = GameManager._instance.DragonEyeSink.transform.position;
        // The midpoint between the relic and the sink is the flight path's waypoint.
        path[0] = (path[1] + transform.position) / 2;
        // A one-second Catmull-Rom flight; DestroyThis runs when it completes.
        transform.DOPath(path, 1.0f, PathType.CatmullRom, PathMode.Sidescroller2D, 5, null).OnComplete(DestroyThis);
        shadow.SetActive(false);
    }

    public IEnumerator AutoGetCoin(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GetCoin();
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "CoinFloor")
        {
            shadow.SetActive(true);
            shadow.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, .5f), .5f);
            var pos = transform.position;
            // Keeps x and y and fixes z at −2.2.
            pos.Set(transform.position.x, transform.position.y, -2.2f);
            transform.position = pos;
        }
    }

    void DestroyThis()
    {
        GameManager._instance.relics += value;
        value = 0;
        var goldPart = Instantiate(GoldParticle);
        goldPart.transform.position = GameManager._instance.DragonEyeSink.transform.position;
        // The particles are parented to the sink, with scale reset to one.
        goldPart.transform.parent = GameManager._instance.DragonEyeSink.transform;
        goldPart.transform.localScale = Vector3.one;
        GameManager._instance.PlayWhenUpCoinSound();
        Destroy(gameObject);
    }

}
