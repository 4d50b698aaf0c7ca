// Stand-in for the Unity engine: TextAsset, a text file loaded from the Resources folder.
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
	}
}
