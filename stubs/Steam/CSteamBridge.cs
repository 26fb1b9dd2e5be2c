// Stand-in for the Steam bridge (Steam is not on this machine): controller input and the
// ownership check. No controller is connected, so no button is ever down, and the ownership
// check always refuses.
public static class CSteamBridge
{
	public enum EButton { Up, Down, Left, Right, A, B, X, Y, L, R, Start, Back }

	public static bool IsButtonDown(EButton button) { return false; }
	public static bool IsButtonUp(EButton button) { return false; }
	public static bool IsButton(EButton button) { return false; }
	public static bool IsBackKey() { return false; }

	/// <summary>Non-zero: the ownership check refuses. It always does here.</summary>
	public static int CheckCrack() { return 1; }

	public static void ResetCrack() { }
}
