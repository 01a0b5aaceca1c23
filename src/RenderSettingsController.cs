using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each enabled instance pushes itself onto a shared stack and applies its settings; disabling pops
/// and reapplies the new top, so nested scenes restore the previous scene's look.
/// </summary>
public class RenderSettingsController : MonoBehaviour
{
	public bool 	fog				= false;
	public Color	fogColor		= default(Color);
	public FogMode	fogMode			= default(FogMode);			// One of { Linear, Exponential, Exponential squared } 
	public float	fogDensity		= 0;						// Fog density is used when fogMode is set to Exponential or ExponentialSquared								
	public float	linearFogStart	= 0;						// Linear fog start distance. (NOTE: Linear fog only)
	public float	linearFogEnd	= 0;						// Linear fog end distance.   (NOTE: Linear fog only)
	public Color 	ambientLight	= default(Color);			// Global ambient light
	public Material skyboxMaterial	= null;						//　The skybox to use. 
	public float 	haloStrength	= 0;						// The size of the halo
	public float 	flareStrength	= 0;						// The strength of the Flare Effects. 

	/// <summary>
	/// Static, so shared by every instance; pop order assumes instances are disabled in reverse
	/// order of enabling.
	/// </summary>
	static Stack<RenderSettingsController> save = new Stack<RenderSettingsController>();
	void OnEnable ()
	{
		save.Push(this);
		this.Setup(this);
	}
	void OnDisable ()
	{
		// Pops the top entry whether or not it is this instance.
		save.Pop();
		// When the stack becomes empty, RenderSettings keep the last applied values.
		if(save.Count > 0) {
			// Applies the previous controller's values, not this one's.
			this.Setup(save.Peek());
		}
	}

	void Setup (RenderSettingsController controller) 
	{
        RenderSettings.fog				= controller.fog;
		RenderSettings.fogColor			= controller.fogColor;
		RenderSettings.fogMode			= controller.fogMode;
		RenderSettings.fogDensity		= controller.fogDensity;
		RenderSettings.fogStartDistance	= controller.linearFogStart;
		RenderSettings.fogEndDistance	= controller.linearFogEnd;
		RenderSettings.ambientLight		= controller.ambientLight;
		RenderSettings.skybox			= controller.skyboxMaterial;
		RenderSettings.haloStrength		= controller.haloStrength;
		RenderSettings.flareStrength	= controller.flareStrength;
	}
}
