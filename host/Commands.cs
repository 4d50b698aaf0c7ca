using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Game.Car;
using IxdaLia.Manager;

namespace IxdaLiaHost
{
	/// <summary>
	/// The typed commands: frames, click, touch, tap, key, select, pause, resume, screen, status,
	/// wait and quit. Each line is echoed with
	/// "> " first, so a transcript reads in order; blank lines and "#" comments are skipped.
	/// </summary>
	public static class Commands
	{
		static void Print(string text)
		{
			Host.Output(text);
		}

		public static bool Run(string line)
		{
			line = line.Trim();
			if(line.Length == 0 || line.StartsWith("#"))
				return true;
			Print("> " + line);

			int space = line.IndexOf(' ');
			string cmd = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			try
			{
				switch(cmd)
				{
				case "frames": Host.Frames(Math.Max(1, ParseInt(rest, 1))); break;
				case "click": Click(rest); break;
				case "touch": Host.SetTouchCount(ParseInt(rest, 0)); Host.Frame(); break;
				case "tap": Host.Tap(); Host.Frame(); break;
				case "key": Key(rest); break;
				case "select": Select(rest); break;
				case "pause": Host.ApplicationPause(true); Host.Frame(); break;
				case "resume": Host.ApplicationPause(false); Host.Frame(); break;
				case "screen": ShowScreen(); break;
				case "status": Status(); break;
				case "wait": Wait(rest); break;
				case "quit": Host.Quit(); return false;
				default: Print("unknown command: " + cmd); break;
				}
			}
			catch(Exception e)
			{
				Print("error: " + e);
			}
			return true;
		}

		static int ParseInt(string text, int fallback)
		{
			int n;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : fallback;
		}

		// ---- input

		static void Click(string name)
		{
			GameObject go = Find(name);
			if(!go)
			{
				Print("no active object named " + name);
				return;
			}
			if(!UICamera.Click(go))
				Print(go.name + " takes no click (no enabled collider)");
			Host.Frame();
		}

		/// <summary>
		/// Down on the next frame, up the frame after: two frames.
		/// </summary>
		static void Key(string name)
		{
			KeyCode key;
			if(!Enum.TryParse(name, true, out key))
			{
				Print("unknown key " + name);
				return;
			}
			Host.PressKey(key);
			Host.Frames(2);
		}

		static void Select(string rest)
		{
			int space = rest.IndexOf(' ');
			if(space < 0)
			{
				Print("select NAME ITEM");
				return;
			}
			GameObject go = Find(rest.Substring(0, space));
			UIPopupList list = go ? go.GetComponent<UIPopupList>() : null;
			if(!list)
			{
				Print("no popup list named " + rest.Substring(0, space));
				return;
			}
			list.selection = rest.Substring(space + 1).Trim();
			Host.Frame();
		}

		static void Wait(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(parts.Length == 0)
			{
				Print("wait SCENE [MAX]");
				return;
			}
			WaitScene(parts[0], parts.Length > 1 ? ParseInt(parts[1], 600) : 600);
		}

		/// <summary>
		/// Runs frames until the scene is the loaded one (at most max frames).
		/// </summary>
		public static bool WaitScene(string scene, int max)
		{
			int n = 0;
			while(Host.SceneName != scene && n < max)
			{
				Host.Frame();
				n++;
			}
			bool ok = Host.SceneName == scene;
			// One frame more, so the scene's behaviours have started.
			if(ok)
			{
				Host.Frame();
				n++;
			}
			Print(ok ? string.Format("scene {0} after {1} frames", scene, n)
			         : string.Format("scene still {0} after {1} frames", Host.SceneName, n));
			return ok;
		}

		// ---- finding objects

		/// <summary>
		/// The live roots (DontDestroyOnLoad ones too) in creation order.
		/// </summary>
		static IEnumerable<Transform> Roots()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>()
				.Where(go => go.transform.parent == null).Select(go => go.transform);
		}

		static IEnumerable<Transform> Walk(Transform t)
		{
			yield return t;
			foreach(Transform child in t)
			{
				if(child.gameObject.activeSelf)
				{
					foreach(Transform d in Walk(child))
						yield return d;
				}
			}
		}

		/// <summary>
		/// The first active object of that name (a deeper one of the same name inside it wins); one
		/// that takes no click hands on to its first clickable descendant (a list item's button).
		/// A match that leads to something clickable is preferred over one that does not.
		/// </summary>
		public static GameObject Find(string name)
		{
			Transform first = null;
			foreach(Transform match in Roots().SelectMany(Walk).Where(t => t.name == name))
			{
				Transform found = match;
				Transform deeper;
				while((deeper = Walk(found).Skip(1).FirstOrDefault(t => t.name == name)) != null)
					found = deeper;
				Transform button = Walk(found).FirstOrDefault(Clickable);
				if(button)
					return button.gameObject;
				if(!first)
					first = found;
			}
			return first ? first.gameObject : null;
		}

		static bool Clickable(Transform t)
		{
			Collider col = t.GetComponent<Collider>();
			return col && col.enabled && !col.isTrigger;
		}

		// ---- screen

		/// <summary>
		/// Enabled, active and not faded out.
		/// </summary>
		static bool Shown(UIWidget w)
		{
			return w && w.enabled && w.gameObject.activeInHierarchy && w.color.a > 0.01f;
		}

		/// <summary>
		/// Every shown label and sprite. A button (an object with a collider) is one line with the
		/// sprites and texts beneath it.
		/// </summary>
		static void ShowScreen()
		{
			Print("scene " + Host.SceneName);
			foreach(Transform root in Roots())
				ScreenOf(root, 1);
		}

		static void ScreenOf(Transform t, int depth)
		{
			string indent = new string(' ', depth * 2);
			Collider col = t.GetComponent<Collider>();
			if(col && !col.isTrigger && HasWidgets(t))
			{
				var parts = new List<string>();
				foreach(Transform d in Walk(t))
				{
					foreach(UIWidget w in d.GetComponents<UIWidget>())
					{
						if(!Shown(w))
							continue;
						if(w is UILabel && ((UILabel)w).text != "")
							parts.Add("\"" + OneLine(((UILabel)w).text) + "\"");
						else if(w is UISprite && !string.IsNullOrEmpty(((UISprite)w).spriteName))
							parts.Add("[" + ((UISprite)w).spriteName + "]");
					}
				}
				// A list item's button is named after its item.
				string name = t.name == "Button" && t.parent ? t.parent.name : t.name;
				UIButton button = t.GetComponent<UIButton>();
				UIWidget tint = button && button.tweenTarget ? button.tweenTarget.GetComponent<UIWidget>() : null;
				if(tint && tint.color != Color.white)
					parts.Add("tint " + Rgba(tint.color));
				Print(string.Format("{0}button {1} {2}{3}", indent, name, string.Join(" ", parts),
				                    col.enabled ? "" : " (disabled)"));
				return;
			}
			bool own = false;
			foreach(UIWidget w in t.GetComponents<UIWidget>())
			{
				if(!Shown(w))
					continue;
				if(w is UILabel ? ((UILabel)w).text == "" : w is UISprite && string.IsNullOrEmpty(((UISprite)w).spriteName))
					continue;
				own = true;
				string tint = w.color == Color.white ? "" : " " + Rgba(w.color);
				if(w is UILabel)
					Print(string.Format("{0}label {1}: \"{2}\"{3}", indent, t.name, OneLine(((UILabel)w).text), tint));
				else if(w is UISprite)
					Print(string.Format("{0}sprite {1}: {2}{3}", indent, t.name, ((UISprite)w).spriteName, tint));
			}
			foreach(Transform child in t)
			{
				if(child.gameObject.activeSelf && !Parked(child))
					ScreenOf(child, own ? depth + 1 : depth);
			}
		}

		/// <summary>
		/// Popups and HUD bars slide far off the screen to hide.
		/// </summary>
		static bool Parked(Transform t)
		{
			Vector3 p = t.localPosition;
			return Mathf.Abs(p.x) >= 2000 || Mathf.Abs(p.y) >= 2000;
		}

		/// <summary>
		/// "(r, g, b)", with the alpha when it is not 1.
		/// </summary>
		static string Rgba(Color c)
		{
			return string.Format("({0}, {1}, {2}{3})", F(c.r), F(c.g), F(c.b), c.a < 1f ? ", " + F(c.a) : "");
		}

		static string OneLine(string text)
		{
			return text.Replace("\n", "\\n");
		}

		static bool HasWidgets(Transform t)
		{
			return Walk(t).Any(d => d.GetComponents<UIWidget>().Any(Shown));
		}

		// ---- status

		static string F(float f)
		{
			return f.ToString("0.00", CultureInfo.InvariantCulture);
		}

		static void Status()
		{
			var world = GameManager.CurrentWorld;
			var level = GameManager.CurrentLevel;
			AudioSource music = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()
				.FirstOrDefault(a => a.name == "BackgroundMusic");
			Print(string.Format("scene {0}, coins {1}, world {2}, level {3}, time scale {4}, music {5}, sound {6}",
				Host.SceneName, GameManager.Coins,
				world ? world.worldId + " (" + world.worldName + ")" : "none",
				level ? level.worldId + "-" + level.levelId : "none", F(Time.timeScale),
				music ? (music.isPlaying ? "playing" : "stopped") + (music.mute ? " muted" : "") : "none",
				GameManager.Options.IsSoundActive ? "on" : "off"));

			GameSceneManager scene = GameSceneManager.Current;
			if(!scene || Host.SceneName != "GameScene")
				return;
			var sb = new StringBuilder();
			sb.AppendFormat("game state {0}", StateName(scene.FSM != null ? scene.FSM.CurrentState : null));
			CarBehaviour car = CarBehaviour.Current;
			if(car)
			{
				Vector3 p = car.transform.position;
				Rigidbody body = car.rigidbody;
				sb.AppendFormat(", car at ({0}, {1}) angle {2}, speed {3}, {4}, car state {5}",
					F(p.x), F(p.y), F(body ? body.rotation.eulerAngles.z : 0),
					F(body ? body.velocity.magnitude : 0), car.IsGrounded ? "grounded" : "in the air",
					StateName(car.FSM != null ? car.FSM.CurrentState : null));
			}
			Print(sb.ToString());
			Print(string.Format("score {0}, coins {1}, time {2} ({6} stars), hikers [{3}], effect {4}, end at {5}",
				scene.Score, scene.Coins, F(scene.ElapsedTime),
				string.Join(", ", scene.EncounteredCaroneiros ?? new List<IxdaLia.Game.Caroneiros.CaroneiroType>()),
				scene.CurrentEffect ? scene.CurrentEffect.GetType().Name : "none",
				level ? F(level.endDistance) : "?", level ? scene.GetStars() : 0));
		}

		static string StateName(object state)
		{
			return state == null ? "none" : state.GetType().Name;
		}
	}
}
