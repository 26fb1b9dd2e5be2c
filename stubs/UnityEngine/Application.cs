// Stand-in for UnityEngine.Application (the Unity engine is not on this machine). The host sets
// the save folder.
namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The folder the game's records go in; the host's setting.</summary>
		public static string persistentDataPath = "save";
	}
}
