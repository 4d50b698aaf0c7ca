// Replaces NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	/// <summary>
	/// Any name may be set, even one the atlas lacks (the game checks with UIAtlas.GetSprite
	/// where it matters).
	/// </summary>
	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>
	/// Scales the sprite to the size of its atlas entry (its outer rect), then rounds as every
	/// widget does. A sprite missing from the atlas, or an entry without a size, keeps its scale.
	/// </summary>
	public override void MakePixelPerfect ()
	{
		UIAtlas.Sprite sprite = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;

		if (sprite != null && sprite.outer.width > 0f && sprite.outer.height > 0f)
		{
			Transform t = cachedTransform;
			t.localScale = new Vector3(sprite.outer.width, sprite.outer.height, t.localScale.z);
		}
		base.MakePixelPerfect();
	}
}
