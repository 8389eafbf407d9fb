/*
 * Holds per-platform game ids and a test-mode flag as Inspector fields; Start does nothing.
 */
using UnityEngine;

public class UnityAdsNCSscript : MonoBehaviour {
    [SerializeField] private string iosGameId;
    [SerializeField] private string androidGameId;
    [SerializeField] private bool enableTestMode;

    void Start ()
    {
    }
}
