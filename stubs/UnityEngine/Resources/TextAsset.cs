// Stand-in for the Unity engine: TextAsset, a text file loaded from the Resources folder.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset() : this("", "") { }

		internal TextAsset(string name, string text)
		{
			this.name = name;
			content = text ?? "";
		}

		public string text
		{
			get { return content; }
		}

		public byte[] bytes
		{
			get { return Encoding.UTF8.GetBytes(content); }
		}
	}
}
