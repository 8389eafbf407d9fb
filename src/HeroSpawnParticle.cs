/*
 * Places a spawn effect 3.5 units above a hero's point and uses DOTween to move it down onto that
 * point in 0.2 seconds. It also has calls to activate the hero object and to remove the effect.
 */
using UnityEngine;
using DG.Tweening;

public class HeroSpawnParticle : MonoBehaviour {

    public Transform HeroPosition;

    public void Start() {
        transform.position = new Vector3(HeroPosition.position.x, HeroPosition.position.y + 3.5f, HeroPosition.position.z);
    }

    public void StartAnimation() {
        transform.position = new Vector3(HeroPosition.position.x, HeroPosition.position.y + 3.5f, HeroPosition.position.z);
        transform.DOMove(HeroPosition.position, 0.2f);
    }


    public void SpawnHero() {
        HeroPosition.gameObject.SetActive(true);
    }
    public void DestroyThis() {
        Destroy(gameObject);
    }


}
