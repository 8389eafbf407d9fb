/*
 * Places one pooled damage label at its parent's position with a small random offset, writes the
 * formatted amount and fires the normal or critical animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamageIndicatorBehaviour : MonoBehaviour {

	public Text text;
	public Animator anim;
	public RectTransform rectTransform;
	public Transform damageIndicatorParent;

	void Start () {
		transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public void Launch(double ammount, bool isCritical = false)
	{
		transform.localScale = new Vector3 (1f, 1f, 1f);
		transform.position = damageIndicatorParent.position;
		// The offset puts x between -5 and 5 and y between -30 and -27, so consecutive hits don't
		// land exactly on top of each other.
		rectTransform.localPosition = new Vector3 (Random.value * 10f - 5f, Random.value*3f - 30f, 0f);
		text.text = GameManager._instance.formatBigNum (ammount);
		if (isCritical) {
			anim.SetTrigger ("ShowCritical");
		} else {
			anim.SetTrigger ("Show");
		}
	}
}
