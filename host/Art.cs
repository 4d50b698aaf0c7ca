/*
 * Registers blank assets under "Art/": each sound becomes a one-second AudioClip and each texture
 * a 256x256 Texture2D, registered directly, while the GUI atlas is registered as a prefab builder
 * that fills its sprite list from SpriteNames. Atlas and Click read these back by path through
 * Host.Prefab and Resources.Load. Quad lazily builds one mesh that the blank models share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Game.Caroneiros;

namespace IxdaLiaHost
{
	/// <summary>
	/// Blank placeholder art under "Art/...": sounds, textures, and the GUI atlas listing every
	/// sprite name the scenes, prefabs and data use.
	/// </summary>
	public static class Art
	{
		/// <summary>
		/// Each name is registered at "Art/" plus the name, for example "Art/click".
		/// </summary>
		static readonly string[] Sounds = {
			"click", "coin", "toggle-on", "toggle-off", "music-menu", "music-game",
		};

		static readonly string[] Textures = {
			"terrain-farm", "terrain-beach", "terrain-space",
		};

		/// <summary>
		/// The number of chest and legs variants, used by both clothing loops below.
		/// </summary>
		const int Clothes = 4;

		static IEnumerable<string> SpriteNames()
		{
			var names = new List<string> {
				"button", "panel", "overlay", "selected", "car_tint", "coin", "star", "flag", "pause",
				"music_on", "music_off", "sound_on", "sound_off",
				"world_frame", "lock_overlay", "lock_glow", "level_tile", "level_open", "level_locked",
				"indicator_bg", "indicator_car", "finger_down", "finger_up", "bonus_biscuit", "bonus_granny",
				"objective_time", "objective_hikers", "objective_score", "objective_coins",
				"objective_hiker_good", "objective_hiker_bad", "mark_win", "mark_lose",
				"upgrade_frame", "upgrade_levels_on", "upgrade_levels_off", "upgrade_lock",
			};
			// Adds effect_win_1 to effect_win_4 and effect_lose_1 to effect_lose_4, eight names.
			for(int i = 1; i <= 4; i++)
			{
				names.Add("effect_win_" + i);
				names.Add("effect_lose_" + i);
			}
			// Each kid gets a head, an arm, and with Clothes at 4 the names chest_1..4 and
			// legs_1..4, for example "kid_girl_legs_3": ten names per kid.
			foreach(string kid in new[] { "kid_boy", "kid_girl" })
			{
				names.Add(kid + "_head");
				names.Add(kid + "_arm");
				for(int i = 1; i <= Clothes; i++)
				{
					names.Add(kid + "_chest_" + i);
					names.Add(kid + "_legs_" + i);
				}
			}
			// One sprite per hiker type, named as the hiker prefabs name it, for example BALLOON
			// gives "hiker_balloon".
			foreach(CaroneiroType type in System.Enum.GetValues(typeof(CaroneiroType)))
				names.Add(Prefabs.HikerSprite(type));
			// Named by the game data: world pictures, locks, cars, level arches, clothes icons,
			// the kid's arm in each world.
			names.AddRange(new[] {
				"world_farm", "world_beach", "world_space", "lock_horizontal", "lock_transversal",
				"car_jeep", "car_buggy", "car_rover", "arch_farm", "arch_beach", "arch_space",
				"arm_farm", "arm_beach",
			});
			// These clothes icons have no "kid_" prefix, so "boy_chest_1" and "kid_boy_chest_1"
			// are separate sprites.
			for(int i = 1; i <= Clothes; i++)
			{
				names.Add("boy_chest_" + i);
				names.Add("boy_legs_" + i);
				names.Add("girl_chest_" + i);
				names.Add("girl_legs_" + i);
			}
			// Distinct keeps the first of any repeated name, so the atlas gets no second sprite
			// under the same name.
			return names.Distinct();
		}

		public static void Register()
		{
			foreach(string name in Sounds)
				Host.RegisterAsset("Art/" + name, new AudioClip { name = name, length = 1 });
			foreach(string name in Textures)
				Host.RegisterAsset("Art/" + name, new Texture2D(256, 256) { name = name });
			// The lambda defers the work: SpriteNames runs only when the builder is called.
			Host.RegisterPrefab("Art/GUI", () => {
				var go = new GameObject("GUI");
				var atlas = go.AddComponent<UIAtlas>();
				foreach(string name in SpriteNames())
					atlas.spriteList.Add(new UIAtlas.Sprite { name = name, outer = new Rect(0, 0, 64, 64) });
				return go;
			});
		}

		public static UIAtlas Atlas
		{
			get { return Host.Prefab("Art/GUI").GetComponent<UIAtlas>(); }
		}

		public static AudioClip Sound(string path)
		{
			return Resources.Load<AudioClip>(path);
		}

		public static AudioClip Click
		{
			get { return Sound("Art/click"); }
		}

		static Mesh quad;

		/// <summary>
		/// A one-unit square standing on its base, shared by the blank models.
		/// </summary>
		public static Mesh Quad
		{
			get
			{
				// Unity's bool test on a Mesh is false for null and for a destroyed mesh, so
				// either case builds a new one.
				if(!quad)
				{
					quad = new Mesh { name = "Quad" };
					// Corners at x -0.5 and 0.5 and y 0 and 1, so the base lies on y 0, centred on
					// the origin.
					quad.vertices = new[] { new Vector3(-0.5f, 0), new Vector3(0.5f, 0), new Vector3(0.5f, 1), new Vector3(-0.5f, 1) };
					quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
					// Two triangles, 0-2-1 and 0-3-2, cover the square, wound clockwise as seen
					// from negative z.
					quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };
				}
				return quad;
			}
		}
	}
}
