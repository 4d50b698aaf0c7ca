// Replaces NGUI's UIAtlas: the list of sprites one texture holds, looked up by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// One sprite of the atlas: its name and its outer rect (in pixels; its size is what
	/// UISprite.MakePixelPerfect scales to).
	/// </summary>
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	/// <summary>
	/// The first sprite of spriteList with that name, or null (also for a null or empty name).
	/// </summary>
	public Sprite GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name) || spriteList == null) return null;

		foreach (Sprite s in spriteList)
		{
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}
