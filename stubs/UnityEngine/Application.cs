// Stand-in for UnityEngine.Application (the Unity engine is not on this machine). The host sets
// the save folder and ends its frame loop once the game quits.
namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The folder the game's records go in; the host's setting.</summary>
		public static string persistentDataPath = "save";

		/// <summary>Set by Quit: the host ends its frame loop.</summary>
		public static bool quit;

		public static void Quit()
		{
			quit = true;
		}
	}
}
