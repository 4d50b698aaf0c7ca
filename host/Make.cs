using UnityEngine;
using IxdaLia.GUI;

namespace IxdaLiaHost
{
	/// <summary>
	/// Small builders for scene and prefab objects: plain objects, labels, sprites, buttons, UI
	/// roots, animations and tweens.
	/// </summary>
	public static class Make
	{
		public static GameObject Obj(string name, Transform parent = null)
		{
			return Obj(name, parent, Vector3.zero);
		}

		public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
		{
			var go = new GameObject(name);
			if(parent)
				go.transform.parent = parent;
			// Local values, as a child placed in the editor (parenting keeps world values).
			go.transform.localPosition = localPosition;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			return go;
		}

		public static T Add<T>(this GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		/// <summary>
		/// A label showing text as it is (numbers, names the code fills in).
		/// </summary>
		public static UILabel Label(Transform parent, string name, string text = "")
		{
			var label = Obj(name, parent).Add<UILabel>();
			label.text = text;
			return label;
		}

		/// <summary>
		/// A label whose text is a localization key, shown in the current language.
		/// </summary>
		public static UILabel Text(Transform parent, string name, string key)
		{
			var label = Label(parent, name, key);
			label.gameObject.Add<UILocalize>().key = key;
			return label;
		}

		public static UISprite Sprite(Transform parent, string name, string spriteName)
		{
			return Sprite<UISprite>(parent, name, spriteName);
		}

		public static T Sprite<T>(Transform parent, string name, string spriteName) where T : UISprite
		{
			var sprite = Obj(name, parent).Add<T>();
			sprite.atlas = Art.Atlas;
			sprite.spriteName = spriteName;
			return sprite;
		}

		/// <summary>
		/// An NGUI button: a collider to take clicks, a background sprite the button tints, a label
		/// with a localization key (none when key is null) and the click sound.
		/// </summary>
		public static GameObject Button(Transform parent, string name, string key, string spriteName = "button")
		{
			var go = Obj(name, parent);
			go.Add<BoxCollider>().size = new Vector3(200, 80, 1);
			var background = Sprite(go.transform, "Background", spriteName);
			if(key != null)
				Text(go.transform, "Label", key);
			go.Add<UIButton>().tweenTarget = background.gameObject;
			go.Add<ButtonSound>().sound = Art.Click;
			return go;
		}

		/// <summary>
		/// A button whose click sends functionName to target (NGUI's UIButtonMessage).
		/// </summary>
		public static GameObject MessageButton(Transform parent, string name, string key, GameObject target, string functionName)
		{
			var go = Button(parent, name, key);
			var message = go.Add<UIButtonMessage>();
			message.target = target;
			message.functionName = functionName;
			return go;
		}

		/// <summary>
		/// The NGUI root of a scene: UIRoot, its camera with UICamera, and the panel everything
		/// hangs from (returned).
		/// </summary>
		public static Transform UiRoot()
		{
			var root = Obj("UI Root");
			root.layer = LayerMask.NameToLayer("UI");
			root.Add<UIRoot>().activeHeight = 720;
			// As NGUI's root: 720 UI units fill the camera's height of 2.
			root.transform.localScale = Vector3.one * (2f / 720);
			var cam = Obj("UICamera", root.transform);
			var camera = cam.Add<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 1f;
			cam.Add<UICamera>();
			return Obj("Panel", cam.transform).transform;
		}

		public static AnimationClip Clip(string name, float length)
		{
			return new AnimationClip { name = name, length = length };
		}

		/// <summary>
		/// An Animation holding the clips; the first is its default clip.
		/// </summary>
		public static Animation Anim(GameObject go, params AnimationClip[] clips)
		{
			var anim = go.GetComponent<Animation>();
			if(!anim)
				anim = go.Add<Animation>();
			foreach(var clip in clips)
				anim.AddClip(clip, clip.name);
			if(clips.Length > 0)
				anim.clip = clips[0];
			return anim;
		}

		/// <summary>
		/// A tween that waits, disabled, until the code plays it (as NGUI scenes keep them).
		/// </summary>
		public static T Tween<T>(GameObject go, float duration) where T : UITweener
		{
			var tween = go.Add<T>();
			tween.duration = duration;
			tween.enabled = false;
			return tween;
		}
	}
}
