using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Relic : MonoBehaviour
{
    public double value;

    public GameObject shadow;
    public GameObject GoldParticle;

    /// <summary>
    /// The first child must be the shadow sprite.
    /// </summary>
    void Start()
    {
        shadow = transform.GetChild(0).gameObject;
        // Collected by itself after six seconds if not tapped.
        StartCoroutine(AutoGetCoin(6.0f));
    }

    public void GetCoin()
    {
        // Value is zeroed after adding, so a second GetCoin or DestroyThis adds nothing.
        GameManager._instance.relics += value;
        value = 0;
        GameManager._instance.PlayTakeCoinSound();
        Vector3[] path = new Vector3[2];
        path[1] = GameManager._instance.DragonEyeSink.transform.position;
        // Midpoint offset gives the flight path a curve toward the sink.
        path[0] = (path[1] - transform.position) / 2;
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
            // Only a local copy changes; the transform is not moved.
            pos.Set(transform.position.x, transform.position.y, -2.2f);
        }
    }

    void DestroyThis()
    {
        GameManager._instance.relics += value;
        value = 0;
        var goldPart = Instantiate(GoldParticle);
        goldPart.transform.position = GameManager._instance.DragonEyeSink.transform.position;
        goldPart.transform.parent = GameManager._instance.DragonEyeSink.transform;
        goldPart.transform.localScale = Vector3.one;
        GameManager._instance.PlayWhenUpCoinSound();
        Destroy(gameObject);
    }

}
