/*
 * Handles a dropped gold coin. GetCoin collects it, either when called directly or through the
 * timer Start sets up. The coin then tweens along a curved path to the coin sink and shrinks. When
 * the path completes, its value is added to GameManager gold, and the gold indicator, UI, particle
 * and sound are updated before the coin is destroyed. Touching the floor shows a fading shadow and
 * snaps the coin to a fixed depth.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class Coin : MonoBehaviour
{
    public double value;
    public GameObject GoldParticle;

    /// <summary>
    /// Guards GetCoin so the timer and a direct call cannot both collect the same coin.
    /// </summary>
    bool alreadyGetted = false;

    public GameObject shadow;
    public SpriteRenderer ShadowSpriteRenderer;

    public float timeToDisapear=2;
    public float timeRandomness=0.5f;

    // Use this for initialization
    void Start()
    {
        // With the defaults, the automatic pickup happens after a random 1.5 to 2.5 seconds.
        StartCoroutine(AutoGetCoin(timeToDisapear + UnityEngine.Random.Range(-timeRandomness, timeRandomness)));
    }


    /// <summary>
    /// Path control points for DOPath: a midway point, then the coin sink position as the end.
    /// </summary>
    Vector3[] points = new Vector3[2];

    public void GetCoin(bool autocoger = false)
    {
        if (alreadyGetted) return;

        alreadyGetted = true;

        GameManager._instance.PlayTakeCoinSound();
        
        points[1] = GameManager._instance.coinSink.transform.position;

        if (autocoger)
            points[0] = (points[1] + this.transform.position) / 2; //Puntos intermedios/transicion
        else
        {
            // The midpoint plus a 0.5 sideways shift makes the tapped path bow outward.
            points[0] = (points[1] + this.transform.position) / 2; //Puntos intermedios/transicion
            points[0].x += this.transform.position.x < points[1].x ? -0.5f : 0.5f;
        }
            

        // A direct pickup takes 1 second and an automatic one 0.6; the scale tween halves the
        // coin's size over the same time.
        transform.DOPath(points, 1 + (autocoger?-0.4f:0f), PathType.CatmullRom).OnComplete(DestroyThis);
        transform.DOScale(this.transform.localScale.x / 2, 1 + (autocoger ? -0.4f : 0f));

        shadow.SetActive(false);
    }



    void DestroyThis()
    {

        GameManager._instance.gold += value;
        GameManager._instance.goldIndicatorPool.SendIndicator(value);

        // Cleared once credited, so the same value is not added again.
        value = 0;
        GameManager._instance.UpdateGoldUI();

        GameObject go = GameObject.Instantiate(GoldParticle);
        go.transform.position = GameManager._instance.coinSink.transform.position;

        GameManager._instance.UIcontroller.ScaleCoinImage();

        GameManager._instance.PlayWhenUpCoinSound();

       
        Destroy(this.gameObject);

    }

    public IEnumerator AutoGetCoin(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GetCoin(true);
    }

   
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "CoinFloor")
        {
            shadow.SetActive(true);
            ShadowSpriteRenderer.DOColor(new Color(1, 1, 1, 0.5f), 0.5f);
            Vector3 targetPosition2 = this.transform.position;
            // Keeps x and y and moves the coin to a depth of -2.2 while it rests on the floor.
            targetPosition2.Set(this.transform.position.x, this.transform.position.y, -2.2f);
            this.transform.position = targetPosition2;
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "CoinFloor")
        {
            shadow.SetActive(false);

        }



    }
}
