// Replaces NGUI's UISpriteAnimation: flips the sprite beside it through the atlas sprites named namePrefix..., in real time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The frames are the atlas's sprites whose names start with namePrefix, in name order, shown
/// framesPerSecond a second of real time; without loop the last frame stays once it is reached.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : IgnoreTimeScale
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	List<string> mSpriteNames;
	int mIndex = 0;
	float mDelta = 0f;
	bool mActive = true;

	protected void Start () { RebuildSpriteList(); }

	protected void Update ()
	{
		float delta = UpdateRealTimeDelta();
		if (mSpriteNames == null) RebuildSpriteList();
		if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;

		mDelta += delta;
		float rate = 1f / framesPerSecond;

		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;

			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) ShowFrame();
		}
	}

	/// <summary>
	/// Back to the first frame, shown at once, and playing again.
	/// </summary>
	public void Reset ()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		RebuildSpriteList();
		if (mSpriteNames.Count > 0) ShowFrame();
	}

	void ShowFrame ()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null) return;
		sprite.spriteName = mSpriteNames[mIndex];
		sprite.MakePixelPerfect();
	}

	void RebuildSpriteList ()
	{
		mSpriteNames = new List<string>();
		UISprite sprite = GetComponent<UISprite>();

		if (sprite != null && sprite.atlas != null && sprite.atlas.spriteList != null)
		{
			string prefix = namePrefix ?? "";
			mSpriteNames.AddRange(sprite.atlas.spriteList
				.Where(s => s != null && s.name != null && s.name.StartsWith(prefix, System.StringComparison.Ordinal))
				.Select(s => s.name)
				.OrderBy(n => n, System.StringComparer.Ordinal));
		}
		if (mIndex >= mSpriteNames.Count) mIndex = 0;
	}
}
