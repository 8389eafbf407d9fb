using UnityEngine;
using System;
using System.Reflection;

public class AnimationCallerComponent : MonoBehaviour 
{
	[SerializeField]public GameObject target;
	[SerializeField]public Component ScriptInTarget;
	[SerializeField]public string NameMethodInScript;
	
	Component[] components;
	
	/// <summary>
	/// Looks up the method named NameMethodInScript on the type of ScriptInTarget by reflection and
	/// invokes it on that script with no arguments.
	/// </summary>
	public void Action()
	{
		MethodInfo method = ScriptInTarget.GetType().GetMethod(NameMethodInScript);
		method.Invoke(ScriptInTarget, null);
	}
}
