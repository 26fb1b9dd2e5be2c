using UnityEngine;

// The game's global work area (Wk: the running game system and its cameras) and sizes (Def).
public static class Glb {
	public static class Wk {
		public static gameSystem game_system;
		// base_camera carries the child "SEObject" whose AudioSource plays the SE; main_camear's
		// AudioSource plays the BGM.
		public static GameObject base_camera;
		public static GameObject main_camear;
	}

	public static class Def {
		// Sound slots: SE and BGM below SeMax, voices from SeMax up to SeMax2. audio_name holds
		// every slot, so SoundFileMax is SeMax2. Channels: BGM, three SE and the jingle (CH_ZIN).
		public const int SeMax = 100;
		public const int SeMax2 = 150;
		public const int SoundFileMax = SeMax2;
		public const int ChMax = 5;
	}
}
