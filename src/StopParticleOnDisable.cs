/*
 * Logs a message and deactivates its own GameObject whenever this component is disabled.
 */
using UnityEngine;

public class StopParticleOnDisable : MonoBehaviour
{

    void OnDisable()
    {
        Debug.Log("Desactivando particula");
        gameObject.SetActive(false);
    }
}
