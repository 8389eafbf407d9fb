/*
 * Shows a gold gain: Launch resets the scale, writes the formatted amount after a plus sign and
 * fires the Show trigger on the first child's Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldIndicatorBehaviour : MonoBehaviour {
	public Text text;
	private Animator anim;
	
	// Use this for initialization
	
	private void Start () {
		transform.localScale = new Vector3(1,1,1);
		anim = transform.GetChild(0).gameObject.GetComponent<Animator>();
	}
	
	public void Launch(double ammount){
		transform.localScale = new Vector3(1,1,1);
		text.text = "+" + GameManager._instance.formatBigNum(ammount);
		anim.SetTrigger("Show");
	}
}
