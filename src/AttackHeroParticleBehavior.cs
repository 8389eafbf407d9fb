/*
 * Spins the object one full turn around Z over speedRotation seconds with DOTween, clockwise by
 * default.
 */
using DG.Tweening;
using UnityEngine;

public class AttackHeroParticleBehavior : MonoBehaviour
{
    public float speedRotation = 0;
    public bool clockwise = true;
    public void Start()
    {
        transform.DORotate(new Vector3(0, 0, (clockwise?-1:1) * 360),speedRotation, RotateMode.FastBeyond360);
    }
}
