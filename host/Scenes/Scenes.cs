using UnityEngine.Hosting;

namespace IxdaLiaHost
{
	/// <summary>
	/// One builder per scene the game loads; each builds what the Unity scene file holds.
	/// </summary>
	public static partial class Scenes
	{
		public static void Register()
		{
			Host.RegisterScene("Boot", Boot);
			Host.RegisterScene("MainMenu", MainMenu);
			Host.RegisterScene("SelectCharacter", SelectCharacter);
			Host.RegisterScene("SelectWorld", SelectWorld);
			Host.RegisterScene("SelectLevel", SelectLevel);
			Host.RegisterScene("GameScene", GameScene);
			Host.RegisterScene("Upgrades", Upgrades);
		}
	}
}
