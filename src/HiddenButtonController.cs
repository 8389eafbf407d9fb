/*
 * Slides a UI element between a hidden and a shown anchored position. Show keeps it moving toward
 * ShowAnchor for two seconds before it eases back to HiddenAnchor, and Hide ends that time at
 * once.
 */
using UnityEngine;

public class HiddenButtonController : MonoBehaviour {

	private RectTransform myRect;
	public Vector2 ShowAnchor = new Vector2 (0,0);
	public Vector2 HiddenAnchor = new Vector2 (0,0);
	private float timeToShow = -1;

	// Use this for initialization
	void Start () {
	
		myRect = (RectTransform)transform;
		myRect.anchoredPosition = HiddenAnchor;

	}

	// Update is called once per frame
	void Update () {

		if (timeToShow > 0) {
			timeToShow -= Time.deltaTime;
			// Each frame halves the remaining distance, so the slide looks quick but is not tied
			// to frame rate.
			myRect.anchoredPosition = Vector2.Lerp (myRect.anchoredPosition, ShowAnchor, 0.5f);
		} else {
			myRect.anchoredPosition = Vector2.Lerp (myRect.anchoredPosition, HiddenAnchor, 0.5f);		
		}
	
	}

	public void Hide()
	{
		timeToShow = 0;
	}

	public void Show() 
	{
		timeToShow = 2f;
	}
}
