using System.Collections.Generic;
using UnityEngine;

// What the effect scripts read and write on the game system: the camera layers, the request values
// set before an effect prefab is made, the camera flash and shake the effects drive, and the
// acting and target characters.
public partial class gameSystem {
	public int cam_layer;
	public int end_cam_layer = 3;
	public float req_efe_delay;
	public float req_efe_size = 1;
	public float req_efe_speed = 1;
	public int req_efe_idx;
	public Color[] cam_flush_col = new Color[3];
	public byte[] cam_flush_num = new byte[3];
	public int[] cam_flush_tim = new int[3];
	public bool[] cam_flush_flg = new bool[3];
	public int cam_shake_set_id = -1;
	public bool cam_shake_flg;
	public int cam_shake_time;
	// The battle camera that cam_set moves.
	public GameObject gcam_kp;
	public GameObject now_tag_obj;
	public Vector3 now_tag_pos;
	public GameObject now_act_ply_obj;
	public GameObject now_act_ply_obj2;
	public byte now_act_ply_obj_idx;
	public byte now_act_ply_obj_idx2;
	public Vector3 now_act_ply_pos;
	public Vector3 now_act_ply_pos2;
	public string now_ply_motion_name;
	public string now_ply_motion_name2;
	// The motion each battle character was last told to play by an effect.
	public string[] btl_ani_name = new string[KEY_DIR_SC_UP];
	// The time each effect sound last sounded, so a clip sounds once a frame.
	private readonly Dictionary<string, float> se_vol_time = new Dictionary<string, float>();

	public void btl_animation_obj_chg_sub( byte idx ,string motion ){
		btl_ani_name[idx] = motion;
	}

	public bool isOkSeVol( string clip ){
		float t;
		return !se_vol_time.TryGetValue( clip ,out t ) || t != Time.time;
	}

	public void requestSeVol( string clip ){
		se_vol_time[clip] = Time.time;
	}
}
