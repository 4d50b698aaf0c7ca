/*
 * Builds the prefabs for each hitchhiker type. RegisterHiker registers six builders under
 * "Prefabs/Hikers/" plus the Pascal-cased name: head, effect, popup, win model, particles and the
 * hiker itself. When the hiker's builder runs, it looks up the other five by those same paths.
 * EffectOf chooses the effect component and its settings, and IsGood sorts the types into helpful
 * and harmful. HikerSprite gives the sprite name that the Art atlas also lists.
 */
using System;
using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Caroneiros.Effects;
using IxdaLia.Game.Particles;

namespace IxdaLiaHost
{
	public static partial class Prefabs
	{
		/// <summary>
		/// Each hitchhiker's effect, and whether it helps (the objective icons show good or bad
		/// hikers apart).
		/// </summary>
		static Func<GameObject, CaroneiroEffect> EffectOf(CaroneiroType type)
		{
			// This returns a builder rather than adding a component now, so the effect prefab's
			// builder adds the component to its own object.
			switch(type)
			{
			// The number passed to Set is the effect time: BALLOON's float lasts 5.
			case CaroneiroType.BALLOON: return go => Set(go.Add<FloatCarEffect>(), 5, e => { e.floatSpeed = 14; e.floatHeight = 6; });
			case CaroneiroType.BISCUIT: return go => Set(go.Add<ScoreMultiplierEffect>(), 8, e => e.scoreMultiplier = 2);
			case CaroneiroType.COWBOY: return go => Set(go.Add<SpeedEffect>(), 5, e => e.speedMultiplier = 1.5f);
			case CaroneiroType.GHOST: return go => Set(go.Add<GravityEffect>(), 6, e => e.gravityMultiplier = 0.5f);
			case CaroneiroType.GINO: return go => Set(go.Add<GroundedEffect>(), 5, e => e.speedMultiplier = 1.2f);
			case CaroneiroType.GRANNY: return go => Set(go.Add<BadManeuverEffect>(), 6, e => { });
			case CaroneiroType.MAGICIAN: return go => Set(go.Add<BonusCoinsEffect>(), 6, e => {
					e.cooldown = 0.5f;
					e.coinDistance = 12;
					// The coin prefab is looked up only when this effect prefab is built, not at
					// registration.
					e.prefab = Host.Prefab("Prefabs/Coin").GetComponent<CoinBehaviour>();
				});
			case CaroneiroType.MERMAID: return go => Set(go.Add<TapFloatingEffect>(), 6, e => { e.tapCount = 3; e.floatHeight = 3; });
			case CaroneiroType.MONKEY: return go => Set(go.Add<RandomJumpEffect>(), 6, e => { e.minCooldown = 0.5f; e.maxCooldown = 1.5f; e.jumpPower = 8; });
			case CaroneiroType.SCIENTIST: return go => Set(go.Add<MagnetEffect>(), 8, e => { e.coinSpeed = 30; e.range = 12; });
			case CaroneiroType.STINGRAY: return go => Set(go.Add<WeightEffect>(), 6, e => e.massIncrease = 3);
			// A type not listed above falls back to a 1.3 speed multiplier for 4.
			default: return go => Set(go.Add<SpeedEffect>(), 4, e => e.speedMultiplier = 1.3f);
			}
		}

		public static bool IsGood(CaroneiroType type)
		{
			// Only GRANNY, MONKEY and STINGRAY count as bad; every other type counts as good,
			// including those that fall to EffectOf's default.
			return type != CaroneiroType.GRANNY && type != CaroneiroType.MONKEY && type != CaroneiroType.STINGRAY;
		}

		public static string HikerSprite(CaroneiroType type)
		{
			// The enum name in lower case, for example MERMAID gives "hiker_mermaid".
			return "hiker_" + type.ToString().ToLower();
		}

		static T Set<T>(T effect, float time, Action<T> setup) where T : CaroneiroEffect
		{
			// effectTime is set first, then the type's own fields; the same effect is returned, so
			// each lambda yields it.
			effect.effectTime = time;
			setup(effect);
			return effect;
		}

		static string Pascal(CaroneiroType type)
		{
			string name = type.ToString();
			// Keeps the first letter and lowers the rest: STINGRAY gives "Stingray".
			return name.Substring(0, 1) + name.Substring(1).ToLower();
		}

		/// <summary>
		/// The hiker and the prefabs it points at: head, effect, popup, win model and particles.
		/// </summary>
		static void RegisterHiker(CaroneiroType type)
		{
			// This name builds every path, for example GHOST gives "Prefabs/Hikers/GhostHead".
			string name = Pascal(type);
			Host.RegisterPrefab("Prefabs/Hikers/" + name + "Head", () => HikerHead(name));
			Host.RegisterPrefab("Prefabs/Hikers/" + name + "Effect", () => {
				var go = Make.Obj(name + "Effect");
				// Calling the builder that EffectOf returns adds the configured effect component
				// to go.
				EffectOf(type)(go);
				return go;
			});
			Host.RegisterPrefab("Prefabs/Hikers/" + name + "Popup", () => HikerPopup(type));
			Host.RegisterPrefab("Prefabs/Hikers/" + name + "Win", () => {
				var go = Make.Obj(name + "Win");
				Make.Sprite(go.transform, "Model", HikerSprite(type));
				return go;
			});
			Host.RegisterPrefab("Prefabs/Hikers/" + name + "Particles", () => Particles(name + "Particles", false));
			// HikerPath is "Prefabs/Hikers/Ghost" for GHOST, with no suffix; Hiker resolves the
			// other five paths when it is built.
			Host.RegisterPrefab(HikerPath(type), () => Hiker(type));
		}

		public static string HikerPath(CaroneiroType type)
		{
			return "Prefabs/Hikers/" + Pascal(type);
		}

		/// <summary>
		/// Stands by the road with a trigger the car drives through; the model waves.
		/// </summary>
		static GameObject Hiker(CaroneiroType type)
		{
			string name = Pascal(type);
			var go = Make.Obj("Hiker" + name);
			// The trigger is 2x3x2, centred 1.5 up, so it spans y 0 to 3 from the hiker's feet.
			var trigger = go.Add<BoxCollider>();
			trigger.isTrigger = true;
			trigger.center = new Vector3(0, 1.5f, 0);
			trigger.size = new Vector3(2, 3, 2);
			Model(go.transform, Make.Clip("idle", 1), Make.Clip("goodbye", 1));
			var hiker = go.Add<CaroneiroBehaviour>();
			hiker.type = type;
			// Each lookup fetches a registered prefab and takes the component that the hiker's
			// field expects; the win model is kept as the object.
			hiker.headPrefab = Host.Prefab("Prefabs/Hikers/" + name + "Head").GetComponent<CaroneiroHeadBehaviour>();
			hiker.effectPrefab = Host.Prefab("Prefabs/Hikers/" + name + "Effect").GetComponent<CaroneiroEffect>();
			hiker.popupPrefab = Host.Prefab("Prefabs/Hikers/" + name + "Popup").GetComponent<Animation>();
			hiker.winCaroneiro = Host.Prefab("Prefabs/Hikers/" + name + "Win");
			hiker.particlePrefab = Host.Prefab("Prefabs/Hikers/" + name + "Particles").GetComponent<ParticleBehaviour>();
			return go;
		}

		static GameObject HikerHead(string name)
		{
			var go = Make.Obj(name + "Head");
			Model(go.transform, Make.Clip("idle", 1));
			go.Add<CaroneiroHeadBehaviour>();
			return go;
		}

		/// <summary>
		/// A blank "model" child: mesh and renderer, and an Animation with the clips given.
		/// </summary>
		static GameObject Model(Transform parent, params AnimationClip[] clips)
		{
			var model = Make.Obj("model", parent);
			model.Add<MeshFilter>().sharedMesh = Art.Quad;
			model.Add<MeshRenderer>();
			foreach(var clip in clips)
				clip.wrapMode = WrapMode.Loop;
			Make.Anim(model, clips);
			return model;
		}

		/// <summary>
		/// The card the hiker popup slides in: the hiker and its name.
		/// </summary>
		static GameObject HikerPopup(CaroneiroType type)
		{
			// The card's local position is set to (200, 100).
			var go = Make.Obj(Pascal(type) + "Popup", null, new Vector3(200, 100));
			Make.Anim(go, Make.Clip("popup", 1.5f));
			Make.Sprite(go.transform, "Background", "panel");
			Make.Sprite(go.transform, "Hiker", HikerSprite(type));
			// The localization key uses the enum name unchanged, for example "hikers.GHOST".
			Make.Text(go.transform, "Name", "hikers." + type);
			return go;
		}
	}
}
