using UnityEngine;

/// <summary>
/// Scene slot for the tap-feedback particles (UIController.tapParticlesPool). No script spawns tap
/// particles through it, so it holds no members.
/// </summary>
public class TapParticlesPool : MonoBehaviour {
}
