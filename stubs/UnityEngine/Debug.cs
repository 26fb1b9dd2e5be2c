// Stand-in for UnityEngine.Debug (the Unity engine is not on this machine): only LogError, the
// one member the game calls. Unity writes an error to its console and log; here it goes to the
// standard error stream.
namespace UnityEngine
{
	public static class Debug
	{
		public static void LogError(object message)
		{
			System.Console.Error.WriteLine(message);
		}
	}
}
