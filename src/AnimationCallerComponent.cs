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
	/// Looks up the method named NameMethodInScript on this component's type by reflection and
	/// invokes it with no arguments.
	/// </summary>
	public void Action()
	{
		MethodInfo method = GetType().GetMethod(NameMethodInScript);
		method.Invoke(this, null);
	}
}
