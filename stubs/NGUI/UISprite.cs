// Stand-in for NGUI's UISprite (headless): keeps the sprite name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	public string spriteName;
	public Vector4 border;
}
