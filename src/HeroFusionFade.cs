/*
 * Eases the Spine renderer's material colour and _TextureFade value toward targets picked by the
 * state field, once per LateUpdate. Each frame covers a fixed fraction of the remaining gap, the
 * state's Velocity, so progress depends on frame rate and slows near the target. In state 1, once
 * fade and all four colour channels are within 0.01 of target, it asks the controller through
 * HeroFusionBehaviour for state 2. States 2 and 3 both ease toward the State2 targets and request
 * state 3 when close. Awake first tints every material with the State0 colour.
 */
using UnityEngine; using System; 
public class HeroFusionFade : MonoBehaviour {
	
	public Spine.Unity.SkeletonAnimation skeletonAnimation;
	
	private HeroFusionBehaviour fBehaviour;
	public  float State0_Velocity = 0.1f;
	/// <summary>
	/// Only values 0 to 3 are handled; any other value leaves the materials untouched.
	/// </summary>
	public  int state=0;
	public Color State0_ColorValue;	
	public float State0_FadeValue;	
	
	public  float State1_Velocity = 0.1f;
	public Color State1_ColorValue;	
	public float State1_FadeValue;	
	
	public  float State2_Velocity = 0.1f;
	public Color State2_ColorValue;	
	public float State2_FadeValue;	
	
	/// <summary>
	/// These running values are shared by all materials and are read back after each write, so with
	/// several materials each one starts from the value the previous one left. The fade starts at
	/// 0.
	/// </summary>
	private float currentFadeValue;
	private Color currentColorValue;	
	private bool toFinal=false;
	
	
	public void Awake()
	{
		skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
		fBehaviour = GetComponent<HeroFusionBehaviour>();
		
		// Renderer.materials gives this renderer its own material instances, so the tint does not
		// change the shared material assets.
		var materials = skeletonAnimation.GetComponent<Renderer>().materials;
		foreach (var material in materials) {
			material.SetColor("_Color",State0_ColorValue);
		}
		currentColorValue = State0_ColorValue;
	}
	

	
	// Update is called once per frame
	void LateUpdate () {
		
		if(state==0)
		{	
			
			var materials = skeletonAnimation.GetComponent<Renderer>().materials;
			foreach (var material in materials) {
				if(material.HasProperty("_TextureFade"))
				{
					// With current 0, target 1 and Velocity 0.1, the fade reads 0.1, then 0.19,
					// then 0.271, and so on toward 1.
					material.SetFloat("_TextureFade",Mathf.Lerp(currentFadeValue,State0_FadeValue,State0_Velocity));
					currentFadeValue = material.GetFloat("_TextureFade");
					
					material.SetColor("_Color",Color.Lerp(currentColorValue,State0_ColorValue,State0_Velocity));
					currentColorValue = material.GetColor("_Color");
				}
			}
		}
		
		if(state==1)
		{	
			
			var materials = skeletonAnimation.GetComponent<Renderer>().materials;
			foreach (var material in materials) {
				if(material.HasProperty("_TextureFade"))
				{
					material.SetFloat("_TextureFade",Mathf.Lerp(currentFadeValue,State1_FadeValue,State1_Velocity));
					currentFadeValue = material.GetFloat("_TextureFade");
					
					material.SetColor("_Color",Color.Lerp(currentColorValue,State1_ColorValue,State1_Velocity));
					currentColorValue = material.GetColor("_Color");
					
					
					// The request is sent again every frame while the values stay in range, until
					// the state actually changes.
					if(Mathf.Abs(currentFadeValue-State1_FadeValue)<0.01f && Mathf.Abs(currentColorValue.a-State1_ColorValue.a)<0.01 &&
					   Mathf.Abs(currentColorValue.r-State1_ColorValue.r)<0.01 && Mathf.Abs(currentColorValue.g-State1_ColorValue.g)<0.01 &&
					   Mathf.Abs(currentColorValue.b-State1_ColorValue.b)<0.01)
					{

						Debug.Log(this.name+"Changin to state 2 "+currentFadeValue + " - " + State1_FadeValue);
						fBehaviour.fController.TryChangeState(fBehaviour.h1,2);

					}
					
					
				}
			}
		}
		
		// State 3 keeps easing toward the State2 targets, so the hero holds its final look while
		// the sequence goes on.
		if(state==2 || state==3)
		{	
			var materials = skeletonAnimation.GetComponent<Renderer>().materials;
			foreach (var material in materials) {
				if(material.HasProperty("_TextureFade"))
				{
					material.SetFloat("_TextureFade",Mathf.Lerp(currentFadeValue,State2_FadeValue,State2_Velocity));
					currentFadeValue = material.GetFloat("_TextureFade");
					
					material.SetColor("_Color",Color.Lerp(currentColorValue,State2_ColorValue,State2_Velocity));
					currentColorValue = material.GetColor("_Color");
					
				
					if(Mathf.Abs(currentFadeValue-State2_FadeValue)<0.01f && Mathf.Abs(currentColorValue.a-State2_ColorValue.a)<0.01 &&
					   Mathf.Abs(currentColorValue.r-State2_ColorValue.r)<0.01 && Mathf.Abs(currentColorValue.g-State2_ColorValue.g)<0.01 &&
					   Mathf.Abs(currentColorValue.b-State2_ColorValue.b)<0.01)
					{

						fBehaviour.fController.TryChangeState(fBehaviour.h1,3);
					}
					
					
				}	
			}	
		}	
		
	}
}
