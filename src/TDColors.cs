using UnityEngine;

/// <summary>
/// Hex colors without '#', and a helper that wraps text in a rich-text color tag. For example,
/// SetTextStringColor("Hi", COLOR_Blanco) gives "&lt;color=#ede8d4&gt;Hi&lt;/color&gt;".
/// </summary>
public class TDColors  {
	
	public static string COLOR_Artifact_SecondaryAbility = "44702c";
	public static string COLOR_Artifact_MasterAbility = "86af27";
	public static string COLOR_Gris_Oscuro = "20242b";
	public static string COLOR_Gris_Medio = "48505e";
	public static string COLOR_Blanco = "ede8d4";
	public static string COLOR_VerdeOliva = "92ae39";

	public static string SetTextStringColor(string text,string color)
	{
		return "<color=#"+color+">"+ text +"</color>";
	}
}
