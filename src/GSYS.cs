using UnityEngine;

// System services the game calls statically.
public static class GSYS {
	// The 3D models: characters by number, their shadows, the encyclopedia's monster (8 on).
	public static GameObject[] cobj_data_obj = new GameObject[64];
	// Set while a battle runs.
	public static bool game_btl_flg;
	// Set to 1 to ask for unused assets to be unloaded; the game system's Update does it.
	public static int res_unload_req_flg;
	// Frames a second.
	public static int fps = 30;

	// The player's route on the field: one frame of it, or a fresh start.
	public static void route_ctrl_exec(){
		Glb.Wk.game_system.route_ctrl_exec( Glb.Wk.game_system.gameLibWork );
	}

	public static void route_ctrl_init( int mode ){
		Glb.Wk.game_system.route_ctrl_init( Glb.Wk.game_system.gameLibWork ,mode );
	}

	// Makes model idx from the model file at path (there is no art: a blank model).
	public static void fbx_data_read( int idx ,string path ){
		cobj_data_obj[idx] = Object.Instantiate( Resources.Load( path ) ) as GameObject;
	}

	// Puts model child under model parent, named name.
	public static void obj_parent_set( int child ,int parent ,string name ){
		cobj_data_obj[child].transform.parent = cobj_data_obj[parent].transform;
		cobj_data_obj[child].name = name;
	}

	public static void Sleep( int ms ){
		System.Threading.Thread.Sleep( ms );
	}
}
