/*
 * Moves a projectile from its current position to the monster's collider with a DOTween move,
 * optionally spinning it on the way. When the tween finishes, the object hides and returns to
 * StartPoint. A collision with a CollisionMonster-tagged object deals damage through GameManager
 * and hides the object, and it can also spawn an explosion at the contact point.
 */
using DG.Tweening;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public double damage;

    public Transform deathPoint;

    public bool hasExplosionEffect;
    public GameObject explosionEffect;

    public bool rotate;
    public float TimeBetweenStartAndHit = 1.5f;
    public float speedRotation = 1f;
    public bool clockwise = true;

    public Transform StartPoint;

    private bool launched;

    Vector3[] path = new Vector3[2];
    Vector3 rotation = new Vector3();

    public void Awake()
    {
        // The target is read again on every Launch, so a monster collider that has changed since
        // Awake is still hit.
        deathPoint = GameManager._instance.ColliderMonster;
    }

    private void Start()
    {

    }

    public void Launch()
    {
        // Clearing the flag lets the explosion spawn again for this launch.
        launched = false;
        deathPoint = GameManager._instance.ColliderMonster;
        StartAnimation();
    }

    private void Update()
    {

    }

    public void StartAnimation()
    {
        // Two full turns either way; FastBeyond360 lets DOTween rotate past 360° instead of taking
        // the shortest path.
        rotation.Set(0, 0, (clockwise) ? -720 : 720);
        if (StartPoint==null)
        {
            Debug.LogError("StartPoint is null");
        }
        // The target is jittered by up to 0.2 units on x and y. Completion hides the object and
        // resets it to StartPoint even if no collision happened.
        transform.DOMove(deathPoint.position + new Vector3(Random.Range(-.2f, .2f), Random.Range(-.2f, .2f), .0f), TimeBetweenStartAndHit, false).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
            this.transform.position = StartPoint.position;
        });
        //dotween
        if (rotate)
            this.transform.DORotate(rotation, speedRotation, RotateMode.FastBeyond360);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "CollisionMonster")
        {
            // The first contact point is where the explosion appears.
            AttackAndDestroy(other.contacts[0].point);
        }
    }

    public void AttackAndDestroy(Vector3 position)
    {
        if (hasExplosionEffect && !launched)
            ExplosionEffect(position);

        GameManager._instance.damageMonster(damage, false, false, false, false);
        this.gameObject.SetActive(false);
    }

    public void ExplosionEffect(Vector3 position)
    {
        if (explosionEffect != null)
        {
            // For projectiles under a parent whose name contains Mago, the flag limits the
            // explosion to once per Launch.
            if (gameObject.transform.parent.gameObject.name.Contains("Mago"))
            {
                launched = true;
            }
            Instantiate(explosionEffect, position, transform.rotation);
        }

    }

    void ResetToStartPoint()
    {
        this.gameObject.SetActive(false);
        this.transform.position = StartPoint.position;
    }
}
