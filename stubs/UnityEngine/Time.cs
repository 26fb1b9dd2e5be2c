// Stand-in for UnityEngine.Time (the Unity engine is not on this machine). Engine.Frame moves it
// on by one frame; nothing reads a real clock, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}
}
