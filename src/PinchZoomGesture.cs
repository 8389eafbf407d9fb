using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;


/// <summary>
/// Zooms a ScrollRect's content panel by setting both sides of its sizeDelta to one clamped value.
/// It responds to two-finger pinches, zoom buttons, and a tweened zoom that also scrolls to a
/// target.
/// </summary>
public class PinchZoomGesture : MonoBehaviour
{
	public ScrollRect scroll;
    public RectTransform panel;

    public float pinchSensitivity =1f;
    public float minZoom = 1f;
    public float maxZoom = 2.5f;
    public float ButtonZoomIncrement = 0.25f;

    void Update ()
    {

        if(Input.touchCount == 2)
        {
	        // Scrolling is turned off during a pinch so the two fingers resize the panel instead
	        // of dragging it.
	        scroll.vertical = false;
	        scroll.horizontal = false;
	        
	        // Store both touches.
	        Touch touchZero = Input.GetTouch (0);
	        Touch touchOne = Input.GetTouch (1);
	 
	        // Find the position in the previous frame of each touch.
	        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
	        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
	 
	        // Find the magnitude of the vector (the distance) between the touches in each frame.
	        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
	        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
	 
	        // Find the difference in the distances between each frame.
	        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
	 
	        // ... change the panel size based on the change in distance between the touches.
	        panel.sizeDelta = Vector3.one * (Mathf.Clamp(panel.sizeDelta.x - deltaMagnitudeDiff * pinchSensitivity, minZoom, maxZoom));
	 
        }
        else
        {
	        scroll.vertical = true;
	        scroll.horizontal = true;
        }
    }

    public void IncreaseZoom(){
        panel.sizeDelta = Vector3.one * (Mathf.Clamp(panel.sizeDelta.x + (ButtonZoomIncrement), minZoom, maxZoom));
        // Keeps the scroll positions within [0, 1] after the content size changes.
        scroll.verticalNormalizedPosition = Mathf.Clamp(scroll.verticalNormalizedPosition,0,1);
        scroll.horizontalNormalizedPosition = Mathf.Clamp(scroll.horizontalNormalizedPosition,0,1);
    }

    public void DecreaseZoom(){
        panel.sizeDelta = Vector3.one * (Mathf.Clamp(panel.sizeDelta.x - (ButtonZoomIncrement), minZoom, maxZoom));
        Debug.Log("scroll: "+scroll.verticalNormalizedPosition);
        scroll.verticalNormalizedPosition = Mathf.Clamp(scroll.verticalNormalizedPosition,0,1);
        scroll.horizontalNormalizedPosition = Mathf.Clamp(scroll.horizontalNormalizedPosition,0,1);
        Debug.Log("scroll: "+scroll.verticalNormalizedPosition);
    }

	/// <summary>
	/// Each frame moves both scroll positions halfway to the target. From 0 toward 1 the gap halves
	/// each time and drops below 0.01 after 7 steps. Positions are clamped to [0, 1], so the loop
	/// ends only for targets in about that range.
	/// </summary>
	public IEnumerator Reposition(float horiz, float vert)
	{
	    yield return new WaitForEndOfFrame();
	    do
	    {
		    scroll.horizontalNormalizedPosition = Mathf.Clamp(Mathf.Lerp(scroll.horizontalNormalizedPosition, horiz, 0.5f), 0f, 1f);
		    scroll.verticalNormalizedPosition = Mathf.Clamp(Mathf.Lerp(scroll.verticalNormalizedPosition, vert, 0.5f), 0f, 1f);
		    yield return new WaitForEndOfFrame();
	    }
	    while (Mathf.Abs(scroll.horizontalNormalizedPosition - horiz) > 0.01f || Mathf.Abs(scroll.verticalNormalizedPosition - vert) > 0.01f);
	}

	public void AnimationZoomTo(float zoomValue, float posx, float posy, float duration, bool clamped = true)
	{
        // The size tween and the Reposition coroutine run at the same time. With clamped false,
        // the zoom may go past minZoom or maxZoom.
        panel.DOSizeDelta(Vector3.one * (clamped ? Mathf.Clamp(zoomValue, minZoom, maxZoom) : zoomValue), duration);
        StartCoroutine(Reposition(posx, posy));
	}
}
