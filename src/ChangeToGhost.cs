/*
 * Pulses the _TextureFade value of the renderer's materials between 0 and 1. Each step moves f a
 * tenth of the way to its current target and turns back near either end.
 */
using UnityEngine;

public class ChangeToGhost : MonoBehaviour {
    public float f = 0;
    bool up = false;

    private MeshRenderer mR;

    void Start () {
        mR = this.GetComponent<MeshRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        f = Mathf.Clamp(f, 0, 1);

        foreach (var mat in mR.materials)
        {
            if (mat.HasProperty("_TextureFade"))
            {
                
                    if (up)
                    {
                        // Starting from 0, f goes 0.1, 0.19, 0.271 and so on until it passes 0.99,
                        // and then the direction reverses.
                        if (f < 0.99f)
                            f = Mathf.Lerp(f, 1, 0.1f);
                        else
                            up =! up;
                    }
                    else
                    {
                        if (f > 0.01f)
                            f = Mathf.Lerp(f, 0, 0.1f);
                        else
                            up = !up;
                    }

                
                
                mat.SetFloat("_TextureFade", f);

            }
        }
    }
}         
