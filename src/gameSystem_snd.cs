using Velroren;

// The game's sound calls, joined to the sound driver. Sound numbers are audio slots: BGM from 1,
// SE from 21 (the cursor; 22 is decide).
public partial class gameSystem {
	private static readonly AudioTable[] bgm_tbl = {
		new AudioTable( "Sound/bgm01", AudioTable.AFLG_BGM ),	// 1 title
		new AudioTable( "Sound/bgm02", AudioTable.AFLG_BGM ),	// 2 field
		new AudioTable( "Sound/bgm03", AudioTable.AFLG_BGM ),	// 3 battle
		new AudioTable( "Sound/bgm04", AudioTable.AFLG_BGM ),	// 4 victory
		new AudioTable( "Sound/bgm05", AudioTable.AFLG_BGM ),	// 5-7 not asked for yet
		new AudioTable( "Sound/bgm06", AudioTable.AFLG_BGM ),
		new AudioTable( "Sound/bgm07", AudioTable.AFLG_BGM ),
		new AudioTable( "Sound/bgm08", AudioTable.AFLG_BGM ),	// 8 the prologue
	};
	private static readonly AudioTable[] se_tbl = {
		new AudioTable( "Sound/se21", AudioTable.AFLG_SE ),	// 21 cursor
		new AudioTable( "Sound/se22", AudioTable.AFLG_SE ),	// 22 decide
	};
	// The volumes last handed to the driver, packed as sys_save[2]<<16|[26]<<8|[27].
	private int snd_vol_now = -1;

	private void snd_table_init(){
		SndDrv.snd_table_set( bgm_tbl ,1 ,0 ,0 );
		SndDrv.snd_table_set( se_tbl ,21 ,0 ,0 );
		SndDrv.snd_table_trans();
	}

	public void bgm_req( GameLib app ,int no ){
		if( no<=0 ){
			return;
		}
		shared_data.bgm_no = no;
		SndDrv.bgm_req( no );
	}

	public void bgm_stop( GameLib app ){
		shared_data.bgm_no = 0;
		SndDrv.se_stop( AudioTable.CH_BGM );
	}

	public static void snd_req_sub( GameLib app ,int se ,int ch ){
		SndDrv.se_req( se ,ch );
	}

	public void snd_stop( GameLib app ,int ch ){
		if( ch==AudioTable.CH_BGM ){
			shared_data.bgm_no = 0;
		}
		SndDrv.se_stop( ch );
	}

	public void voi_stop( GameLib app ){
		SndDrv.voice_stop();
	}

	// Volumes 0-100 in sys_save: 2 BGM, 26 SE, 27 voice.
	public void snd_vol_chg( GameLib app ){
		snd_vol_now = (app.sys_save[2]&0xFF)<<16 | (app.sys_save[26]&0xFF)<<8 | (app.sys_save[27]&0xFF);
		SndDrv.vol_set( app.sys_save[2]/100.0f ,app.sys_save[26]/100.0f ,app.sys_save[27]/100.0f );
	}

	// Hands the volumes to the driver when a setting has changed since they were last applied.
	public void snd_on_off_chk( GameLib app ){
		if( ((app.sys_save[2]&0xFF)<<16 | (app.sys_save[26]&0xFF)<<8 | (app.sys_save[27]&0xFF)) != snd_vol_now ){
			snd_vol_chg( app );
		}
	}

	// Frees the battle voices held in the voice slots.
	public void btl_voi_all_release(){
		for( int i=Glb.Def.SeMax; i<Glb.Def.SeMax2; i++ ){
			SndDrv.snd_dat_release( i );
		}
	}

	// No asset bundle ships with the game: this names a file that is not there, so the driver
	// loads the voices from Resources.
	public string get_bvoice_bundle_name(){
		return "AssetBundles/bvoice";
	}
}
