// Stand-in for the Unity engine: Shader, known by name only.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Every name is found; the same name gives the same shader.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader shader;
			if (!found.TryGetValue(name, out shader) || shader == null)
				found[name] = shader = new Shader(name);
			return shader;
		}
	}
}
