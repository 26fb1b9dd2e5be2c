using UnityEngine;
using Velroren;

// The game system as Unity runs it: Awake sets up the work areas, Start the sound driver, and
// Update runs one frame.
public partial class gameSystem : MonoBehaviour {
	private void Awake(){
		Glb.Wk.game_system = this;
		Glb.Wk.base_camera = GameObject.Find( "BaseCamera" );
		Glb.Wk.main_camear = GameObject.Find( "MainCamera" );
		gcam_kp = Glb.Wk.main_camear;
		gameLibWork = new GameLib();
		shared_data = new SHARED_DATA();
		data_tbl_init();
		skill_menu_tbl_init();
		kakin_menu_tbl_init();
		btl_tbl_init();
		item_tbl_init();
		map_tbl_init();
		zukan_tbl_init();
		option_tbl_init();
		initImgCtrl();
		initNotifySaveNow_ScrSub( gameLibWork );
		efe_script = gameObject.AddComponent<ParticleScript2>();
		key_init();
	}

	private void Start(){
		SndDrv.snd_init();
		snd_table_init();
		snd_vol_chg( gameLibWork );
	}

	private void Update(){
		GameLib app = gameLibWork;
		deltaAmplitude();
		if( coroutine_make_flg!=0 ){
			map_make_coroutine( app );
		}
		paint_sub( app );
		game_end_chk( app );
		if( shared_data.err_code!=0 ){
			err_code_draw( app );
		}
		ctrlNotifySaveNow_ScrSub( app );
		execImgCtrl();
		draw_req_trans();
		SndDrv.snd_drv_ctrl();
		SndDrv.jingle_play_chk();
		SndDrv.voice_play_chk();
		if( GSYS.res_unload_req_flg!=0 ){
			Resources.UnloadUnusedAssets();
			GSYS.res_unload_req_flg = 0;
		}
	}

	// What paint_sub leaves to its caller when the save folder fails: err_code 1, it cannot be
	// used; 2, too little room is free in it.
	private void err_code_draw( GameLib app ){
		window_draw( app ,8 ,205 ,944 ,230 ,8 ,5 ,100 );
		__setColor( app ,0xFFFFFF );
		if( shared_data.err_code==1 ){
			drawString_sub( app ,japan ? "セーブデータを保存できません。" : "The save data cannot be stored." ,480 ,307 ,9 );
		}else{
			drawString_sub( app ,japan ? "セーブデータの空き容量が足りません。" : "There is not enough free space for the save data." ,480 ,307 ,9 );
		}
	}
}
