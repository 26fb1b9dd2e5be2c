using UnityEngine;

// The bestiary's parts: the monster's data and model, its flag bits, the 3D requests, the
// habitat world map, and the bestiary's tables (names from monster_tbl).
public partial class gameSystem {
	private const int TEX_REC_MAX = 256;	// texture slots (a monster model's is 108 + its idx)
	private const int WORLD_MAP_SLOT = 1;	// the image slot of the world map

	// The bestiary list as shown: monster ids and heading markers (-2-heading), its used
	// length, and the list places of its headings.
	private short[] mon_zukan_narabi_tbl_w;
	private int mon_zukan_narabi_tbl_w_len;
	private short[] mon_zukan_atama_tbl_w;
	// Frames left before a soft key of the bestiary acts again.
	private int waitZukanSearch;
	// The bestiary's 3D camera: place, turn and field of view.
	private Vector3 _cam;
	private Quaternion _rot;
	private float field_of_view;
	// Texture slots: the texture file each holds (null: none), and the name of the texture read
	// last, kept so that the next model of the same texture does not read it again.
	private readonly string[] tex_rec_name = new string[TEX_REC_MAX];
	private string keep_read_tex_name = "";
	// Per model slot, the animation that follows the one playing.
	private readonly string[] obj_ani_end_name = new string[GSYS.cobj_data_obj.Length];

	//--------------------------------------------------
	//  Tables
	//--------------------------------------------------

	// The monster names, one a row of monster_tbl: "モンスター１", "Monster 1", ... Assigned by
	// the static constructor (they are static readonly).
	private static void zukan_static_init( out string[] name ,out string[] e_name ){
		name = new string[monster_tbl.Length];
		e_name = new string[monster_tbl.Length];
		for( int i=0; i<monster_tbl.Length; i++ ){
			string n = (i + 1).ToString();
			string zn = "";
			foreach( char c in n ){
				zn += (char)('０' + (c - '0'));
			}
			name[i] = "モンスター" + zn;
			e_name[i] = "Monster " + n;
		}
	}

	private void zukan_tbl_init(){
		// The Japanese order: one heading, then every monster by number; the heading is at 0.
		mon_zukan_narabi_tbl = new short[monster_tbl.Length + 1];
		mon_zukan_narabi_tbl[0] = -2;
		for( int i=0; i<monster_tbl.Length; i++ ){
			mon_zukan_narabi_tbl[i + 1] = (short)i;
		}
		mon_zukan_atama_tbl = new short[] { 0 };
		// The camera: place x, y, z, turn x, y, z (degrees), field of view.
		zukan_cam_tbl = new float[,] { { 0f ,1f ,-6f ,5f ,0f ,0f ,30f } };
		// The camera's x, y per model (the low byte of monster_tbl[.][0]).
		int models = 0;
		foreach( int[] m in monster_tbl ){
			models = System.Math.Max( models ,(m[0] & 255) + 1 );
		}
		zukan_mon_cam_tbl = new float[models ,2];
		for( int i=0; i<models; i++ ){
			zukan_mon_cam_tbl[i ,0] = 0f;
			zukan_mon_cam_tbl[i ,1] = 1f;
		}
		// Habitats (monster_tbl[.][5]): the x, y of the mark on the world map, and the map point.
		seisoku_point_tbl = new short[,] {
			{ 300 ,260 ,0 },
			{ 620 ,380 ,1 },
		};
		emy_anime_name_tbl = new string[] { "ani00" ,"ani01" ,"ani02" };
		// Touch key n's bit of joyTrg, for the 50 keys a long holds.
		key_def_tbl = new long[50];
		for( int i=0; i<key_def_tbl.Length; i++ ){
			key_def_tbl[i] = 1L << (14 + i);
		}
		// Elements (monster_tbl[.][13]).
		zukan_zoku_name_tbl = new string[] { "火" ,"水" ,"風" };
		e_zukan_zoku_name_tbl = new string[] { "Fire" ,"Water" ,"Wind" };
	}

	//--------------------------------------------------
	//  The monster's data and its flag bits
	//--------------------------------------------------

	// Fills monster_dat_tbl[i] with the monster_tbl row of each monster of now_monster_group_tbl
	// (-1: none). mode is not read (-1: from the bestiary).
	public static void monster_set( GameLib app ,int mode ){
		for( int i=0; i<app.now_monster_group_tbl.Length; i++ ){
			int no = app.now_monster_group_tbl[i];
			if( no >= 0 ){
				System.Array.Copy( monster_tbl[no] ,app.monster_dat_tbl[i] ,monster_tbl[no].Length );
			}
		}
	}

	// Bit n of the len bytes from base_idx, 8 to a byte, low bit first.
	public static int byte_bit_get( GameLib app ,sbyte[] buf ,int base_idx ,int len ,int n ){
		return (buf[base_idx + n / 8] >> (n % 8)) & 1;
	}

	public static void byte_bit_set( GameLib app ,sbyte[] buf ,int base_idx ,int len ,int n ,int val ){
		int i = base_idx + n / 8;
		if( val!=0 ){
			buf[i] = (sbyte)(buf[i] | 1 << (n % 8));
		}else{
			buf[i] = (sbyte)(buf[i] & ~(1 << (n % 8)));
		}
	}

	//--------------------------------------------------
	//  Models (there is no art: a model is a blank object named after its file)
	//--------------------------------------------------

	// Monster model (variant) into model slot 8+idx with its texture in slot 108+idx; -1: none.
	// mode is not read.
	public static void btl_mon_fbx_road( GameLib app ,int model ,int variant ,int idx ,int mode ){
		gameSystem gs = Glb.Wk.game_system;
		if( model < 0 ){
			return;
		}
		string file = str_f( "Monster/mon{0:000}_{1}" ,model ,variant );
		GSYS.fbx_data_read( 8 + idx ,file );
		if( gs.keep_read_tex_name!=file ){
			gs.tex_rec_name[108 + idx] = file;
			gs.keep_read_tex_name = file;
		}
	}

	// Plays animation anim of model slot; start and mode are not read. The blank models carry
	// no Animation, so nothing plays here.
	public static void btl_obj_animation_req( int slot ,string anim ,float start ,int mode ){
		Animation ani = GSYS.cobj_data_obj[slot].GetComponent<Animation>();
		if( ani!=null ){
			ani.Play( anim );
		}
	}

	// The animation model slot plays when the one playing ends.
	public static void obj_ani_end_set( GameLib app ,int slot ,string anim ){
		Glb.Wk.game_system.obj_ani_end_name[slot] = anim;
	}

	// Scales model slot after its load.
	private void M_postScale( int slot ,float sx ,float sy ,float sz ){
		GSYS.cobj_data_obj[slot].transform.localScale = new Vector3( sx ,sy ,sz );
	}

	// Frees model slot.
	private void deleteGameObjectRec( int slot ){
		Destroy( GSYS.cobj_data_obj[slot] );
		GSYS.cobj_data_obj[slot] = null;
		obj_ani_end_name[slot] = null;
	}

	// Frees texture slot.
	private void deleteTexRec( int slot ){
		tex_rec_name[slot] = null;
	}

	// Forgets the texture read last, so the next model reads its texture again.
	private void keep_read_tex_name_reset(){
		keep_read_tex_name = "";
	}

	//--------------------------------------------------
	//  3D requests: a line each, in the frame's draw requests
	//--------------------------------------------------

	// A 3D pass drawn in the rectangle x,y,w,h of the screen.
	private void draw3d_start( int x ,int y ,int w ,int h ){
		draw_req( str_f( "3d start {0} {1} {2}x{3}" ,x ,y ,w ,h ) );
	}

	// The pass's camera: place, turn (degrees), up (GameLib._up) and field of view.
	private void draw3d_camera2( Vector3 pos ,Quaternion rot ,int up ,float fov ){
		draw_req( str_f( "3d camera {0} turn {1} up {2} fov {3}" ,pos ,rot.eulerAngles ,up ,fov ) );
	}

	// Model obj drawn in the pass.
	private void g3d_req( GameObject obj ){
		draw_req( str_f( "3d model {0} {1} scale {2}" ,obj.name ,obj.transform.position ,obj.transform.localScale ) );
	}

	// Model obj no longer drawn.
	private void g3d_del_req( GameObject obj ){
		draw_req( str_f( "3d remove {0}" ,obj.name ) );
	}

	private void draw3d_end(){
		draw_req( "3d end" );
	}

	//--------------------------------------------------
	//  The world map (image slot 1), with the habitat mark of the bestiary
	//--------------------------------------------------

	private void world_map_show_init( GameLib app ){
		image_ptn_set_name_png( app ,"wmap" ,WORLD_MAP_SLOT ,null ,-1 ,0 ,120 );
	}

	// The map over the whole screen; while the bestiary jumps to it (zukan_jump_flg = map point
	// + 1), a red mark on each habitat of that point.
	private void world_map_show( GameLib app ){
		SprReqSub( shared_data.all_img[WORLD_MAP_SLOT] ,0 ,0 ,-1 ,-1 ,-1 ,-1 ,0 ,0 ,100 ,100 ,0 ,-1 ,0 ,100 ,100 );
		req_flush( 1 );
		if( app.zukan_jump_flg==0 ){
			return;
		}
		for( int i=0; i<seisoku_point_tbl.GetLength( 0 ); i++ ){
			if( seisoku_point_tbl[i ,2]==app.zukan_jump_flg - 1 ){
				fillRectRGB( seisoku_point_tbl[i ,0] - 8 ,seisoku_point_tbl[i ,1] - 8 ,16 ,16 ,unchecked( (int)0xFFFF0000 ) ,0 ,1 );
			}
		}
	}
}
