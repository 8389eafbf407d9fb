using UnityEngine;
//These scripts let us to change the layer order in runtime.
public class RendererSorting : MonoBehaviour
{
    /// <summary>
    /// Picks which renderer component receives the sorting settings.
    /// </summary>
    public bool useSpriteRenderer;
    Renderer render;
    SpriteRenderer spriteRender;
    public int value;

    // Use this for initialization
    void Start()
    {
        if (useSpriteRenderer)
        {
            spriteRender = GetComponent<SpriteRenderer>();
            // The same number is used as sorting layer ID and order; it must be a valid layer ID.
            spriteRender.sortingLayerName = SortingLayer.IDToName(value);
            spriteRender.sortingOrder = value;
        }
        else
        {
            render = GetComponent<Renderer>();
            render.sortingLayerName = SortingLayer.IDToName(value);
            render.sortingOrder = value;
        }
    }
}
