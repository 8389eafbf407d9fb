/*
 * Editor helpers for a camera: reading the Game view size by reflection, and drawing the camera's
 * frustum as a gizmo.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.Runtime;

[RequireComponent(typeof(Camera))]
public class ShowCameraFrustum : MonoBehaviour {

	/// <summary>
	/// Calls a non-public static method of the editor-only GameView type by reflection, so it
	/// depends on the UnityEditor assembly being loaded.
	/// </summary>
	public static Vector2 GetMainGameViewSize() {
	     Type T = Type.GetType("UnityEditor.GameView,UnityEditor");
	     MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
	     return (Vector2)GetSizeOfMainGameView.Invoke(null,null);
	}

	/// <summary>
	/// Callback to draw gizmos that are pickable and always drawn.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		int width = 960;
		int height = 640;
		// 960 / 640 gives a 1.5 aspect ratio. It is used both to scale the gizmo matrix on y and
		// as the frustum aspect.
		float aspectratio = (float)width/height;
		Gizmos.matrix = Matrix4x4.TRS(this.GetComponent<Camera>().transform.position, this.GetComponent<Camera>().transform.rotation, new Vector3(1, aspectratio, 1));
		Gizmos.DrawFrustum(
			Vector3.zero,
			this.GetComponent<Camera>().fieldOfView,
			this.GetComponent<Camera>().farClipPlane,
			this.GetComponent<Camera>().nearClipPlane,
			aspectratio
		);
	}
}
