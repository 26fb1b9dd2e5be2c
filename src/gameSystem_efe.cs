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
	public string[] btl_ani_name = new string[12];
	// The time each effect sound last sounded, so a clip sounds once a frame.
	private readonly Dictionary<string, float> se_vol_time = new Dictionary<string, float>();

	// The battle effect buffer beside shared_data's: who acts, the effect file, the frames to
	// wait, the size and the two ends of each effect.
	private sbyte[] efe_buff_data_mode = new sbyte[100];
	private sbyte[] efe_buff_data_act_mode = new sbyte[100];
	private short[] efe_buff_data_efe_file_no = new short[100];
	private short[] efe_buff_data_mk_wait = new short[100];
	private float[] efe_buff_data_size = new float[100];
	private Vector3[] efe_buff_hatudou_pos = new Vector3[100];
	private Vector3[] efe_buff_target_pos = new Vector3[100];
	private int efe_cam_idx;
	private int efe_cam_time;
	private bool efe_cam_idx_off_flg;
	// Pi in the 4096 fixed point of search_deg4096.
	private const int search_fixpi = 12867;
	// The spawner of effect prefabs.
	private ParticleScript2 efe_script;
	// The screen effect of efe_set: frames run and frames it lasts.
	private int efe_cnt;
	private int efe_time;

	// Makes effect no (prefab "Effect/efNNN") through ParticleScript2, with the request values its
	// scripts read when they wake: size, delay in seconds, speed. Its sound goes at the SE volume.
	private void efe_particle_set_sub( int no ,float x ,float y ,float z ,float rot_y ,float z_vec ,float size ,float wait ,Vector3 tag ,Vector3 tag2 ,string par_name ,int mode ,bool mo_flg ){
		req_efe_size = size;
		req_efe_delay = wait;
		req_efe_speed = 1;
		efe_script.make_particle2( str_f( "Effect/ef{0:000}" ,no ) ,x ,y ,z ,1 ,1 ,1 ,rot_y ,z_vec ,tag ,tag2 ,gameLibWork.sys_save[26] / 100.0f ,par_name ,mode ,mo_flg );
	}

	// A screen effect of time frames: type 13 fades in from black, any other fades out to it.
	// efe_draw_flg holds the type, with 0x80 once it has run out.
	public void efe_set( GameLib app ,int type ,int time ,int p3 ,int p4 ,int p5 ){
		app.efe_draw_flg = type;
		efe_cnt = 0;
		efe_time = time;
	}

	// One frame of the screen effect. When it runs out, a phase waiting in efe_end_next_pha
	// takes over, and efe_end_next_pha is left at -1.
	public void disp_efe_ctrl( GameLib app ){
		if( app.efe_draw_flg==0 || (app.efe_draw_flg & 0x80)!=0 ){
			return;
		}
		if( ++efe_cnt >= efe_time ){
			app.efe_draw_flg |= 0x80;
			if( app.efe_end_next_pha > 0 ){
				app.gamPha = app.efe_end_next_pha;
				app.efe_end_next_pha = -1;
			}
		}
	}

	public void efe_draw( GameLib app ){
		int a = efe_time > 0 ? 255 * efe_cnt / efe_time : 255;
		if( (app.efe_draw_flg & 0x7f)==13 ){
			a = 255 - a;
		}
		fillRectRGB( -screen_ofx ,-screen_ofy ,screen_width ,screen_height ,(a & 0xFF)<<24 ,0 ,1 );
	}

	// Sine and cosine of deg degrees in 16.16 fixed point.
	public int sin_get( int deg ){
		return (int)(System.Math.Sin( deg * System.Math.PI / 180 ) * _KEY_DIR_2);
	}

	public int cos_get( int deg ){
		return (int)(System.Math.Cos( deg * System.Math.PI / 180 ) * _KEY_DIR_2);
	}

	public int abs( GameLib app ,int v ){
		return v < 0 ? -v : v;
	}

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
