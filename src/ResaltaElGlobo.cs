/*
 * Each time it is enabled, puts the object named Balloon and its first child's sprite on the
 * Fusion sorting layer.
 */
using UnityEngine;

public class ResaltaElGlobo : MonoBehaviour
{

    void OnEnable()
    {
        GameObject globo = GameObject.Find("Balloon");
        globo.GetComponent<MeshRenderer>().sortingLayerName = "Fusion";
        globo.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Fusion";
    }
}
