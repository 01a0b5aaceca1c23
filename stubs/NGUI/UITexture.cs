// Stand-in for NGUI's UITexture (headless): keeps the texture and material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Material material;
}
