/*
 * Pins a UI element to a linked RectTransform after moving it under another parent. Start records
 * the offset and reparents; LateUpdate reapplies the offset and can mirror the link's active state
 * onto the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasSetOrder : MonoBehaviour
{

    RectTransform myrect;
    Image myimage;
    CanvasRenderer mycanvasrend;
    Vector3 initialOffsetPosition;
    public RectTransform vinculado;
    public Transform newparent;
    public int indexActual;
    public bool isLinkVisible, isLinkPos=true, ignoreCull;

    void Start()
    {
        myrect = GetComponent<RectTransform>();
        if (isLinkVisible) myimage = GetComponent<Image>();
        if (myrect)
        {
            // Offset is link minus self: link at (10,0,0) and self at (4,0,0) give (6,0,0), so a
            // link at (12,0,0) puts self at (6,0,0).
            initialOffsetPosition = vinculado.position - myrect.position;
            // Passing true keeps the world position, so the recorded offset stays valid after
            // reparenting.
            myrect.SetParent(newparent, true);
            indexActual = myrect.GetSiblingIndex();
        }
        if (ignoreCull)
        {
            mycanvasrend = GetComponent<CanvasRenderer>();
            if (mycanvasrend)
            {
                mycanvasrend.cull = false;
            }
        }
    }

    void LateUpdate()
    {
        if (isLinkPos)
        {
            myrect.position = vinculado.position - initialOffsetPosition;
        }
        if (isLinkVisible && myimage)
        {
            // Uses the link's own activeSelf flag, not whether its parents are active.
            if (vinculado.gameObject.activeSelf)
            {
                myimage.enabled = true;
            }
            else {
                myimage.enabled = false;
            }
        }
    }

}
