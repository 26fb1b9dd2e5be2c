/*
 * Drives one spawned particle effect. Awake copies its size, id and delay from the game_system
 * request fields. Start scans the object and its children: a "shake" system and up to three
 * "flush" systems feed camera shake and flash data into game_system, every particle system gets
 * the requested speed and size, and trails are hidden. LateUpdate hands off flash and shake data
 * once, releases the delay, enables trails, and destroys the object when the root system dies or
 * stalls, decrementing req_efe_idx.
 */
using UnityEngine;

public class star2 : MonoBehaviour {

	private ParticleSystem ps,ps2;
	/// <summary>
	/// Each flag is true while a "flush" slot is filled and has not yet fired.
	/// </summary>
	private ParticleSystem[] psf = new ParticleSystem[3];
	private int	pr_id;
	private float e_delay;
	private float now_time;
	private float d_time;
	private float e_size;
	private bool shake_dat_set_flg;
	private bool[] flush_dat_set_flg = new bool[3];
	/// <summary>
	/// Counts consecutive LateUpdates in which the root system's time did not change.
	/// </summary>
	private byte non_mov_time_cnt;
	private bool t_render_flg;
	private bool t_render_use;
	
	
	void Awake()
	{
		e_size = Glb.Wk.game_system.req_efe_size;
		pr_id = Glb.Wk.game_system.req_efe_idx;
		e_delay = Glb.Wk.game_system.req_efe_delay;
	}
	// Use this for initialization
	void Start () {
		ps = (ParticleSystem)GetComponent("ParticleSystem");

		shake_dat_set_flg = false;
		flush_dat_set_flg[0] = false;
		flush_dat_set_flg[1] = false;
		flush_dat_set_flg[2] = false;
		t_render_use = false;
		Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform setTrans in trans) {
			
			if( string.Compare(setTrans.gameObject.name, "shake") == 0){
				ps2 = (ParticleSystem)setTrans.gameObject.GetComponent("ParticleSystem");
			
				shake_dat_set_flg = true;
			}else if( string.Compare(setTrans.gameObject.name,"flush") == 0){
				int i;
				for( i= 0; i< 3;i++ ){
					if( !flush_dat_set_flg[i]){
						psf[i] = (ParticleSystem)setTrans.gameObject.GetComponent("ParticleSystem");
						
						flush_dat_set_flg[i] = true;
						break;
					}
				}
			}
			
			// GetComponentsInChildren includes this object itself, so the root system is also
			// scaled and paused here.
			ParticleSystem ps = (ParticleSystem)setTrans.gameObject.GetComponent("ParticleSystem");
			if(ps!=null){
				ps.playbackSpeed = Glb.Wk.game_system.req_efe_speed;
				ps.startSize *= e_size;
				if(e_delay!=0){ 
					ps.Pause();
				}	
			}
			
			TrailRenderer tr= (TrailRenderer)setTrans.gameObject.GetComponent("TrailRenderer");
			if(tr!=null){
				tr.Clear();
				tr.enabled = false;
				t_render_use = true;
			}
			
		}

		now_time = d_time = 0;
		non_mov_time_cnt = 0;
		t_render_flg = false;
		if(e_delay!=0) ps.Pause();
	}
	
	private void flash_chk(){
		int i;
		for(i=0;i<3;i++){
			// A flash fires once, when its system's time first moves off 0. startSize is truncated
			// to a byte and raised to at least 1.
			if( flush_dat_set_flg[i]) if( psf[i].time!=0){
				Glb.Wk.game_system.cam_flush_col[i] = psf[i].startColor;
				Glb.Wk.game_system.cam_flush_num[i] = (byte)psf[i].startSize;
		if(Glb.Wk.game_system.cam_flush_num[i]<=0) Glb.Wk.game_system.cam_flush_num[i] = 1;
				Glb.Wk.game_system.cam_flush_tim[i] = 0;
				Glb.Wk.game_system.cam_flush_flg[i] = true;
				flush_dat_set_flg[i] = false;
			}
		}
	}

    private void shake_chk(){
		if(shake_dat_set_flg) if( ps2.time!=0){ 
			Glb.Wk.game_system.cam_shake_set_id = pr_id;
			Glb.Wk.game_system.cam_shake_flg = true;
			Glb.Wk.game_system.cam_shake_time = 0;
			shake_dat_set_flg = false;
		}
		
		// The shake is cleared only when this effect owns it, matched by id.
		if(ps2 != null) if (!ps2.IsAlive() && (Glb.Wk.game_system.cam_shake_set_id==pr_id)) {
			Glb.Wk.game_system.cam_shake_set_id = -1;
			Glb.Wk.game_system.cam_shake_flg = false;
			Glb.Wk.game_system.cam_shake_time = 0;
		}
		
    }
    	// Update is called once per frame
	void LateUpdate () {
		flash_chk();
		shake_chk();
		if(e_delay!=0){
			// The delay is compared before deltaTime is added, so release happens on the first
			// frame whose accumulated time has reached e_delay.
			if(d_time >= e_delay){
				e_delay = d_time = 0;
				Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
				foreach (Transform setTrans in trans) {
					ParticleSystem ps = (ParticleSystem)setTrans.gameObject.GetComponent("ParticleSystem");
					if(ps!=null){
						ps.Play();
					}
					if(!t_render_flg){
						TrailRenderer tr= (TrailRenderer)setTrans.gameObject.GetComponent("TrailRenderer");
						if(tr!=null){
							tr.Clear();
							tr.enabled = true;
						}
					}
				}
				t_render_flg = true;
				
				ps.Play();
			}
			d_time += Time.deltaTime;
		}
		else{
			if(t_render_use)if(!t_render_flg){
				Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
				foreach (Transform setTrans in trans) {
					TrailRenderer tr= (TrailRenderer)setTrans.gameObject.GetComponent("TrailRenderer");
					if(tr!=null){
						tr.Clear();
						tr.enabled = true;
					}
				}
				t_render_flg = true;
			}
			
			if(now_time != ps.time){
				now_time = ps.time;
				non_mov_time_cnt = 0;
			}else{
				non_mov_time_cnt += 1;
			}
			
			// The object is also removed after 75 frames with an unchanged time, even if IsAlive
			// is still true.
			if(ps!=null)if (!ps.IsAlive() || (non_mov_time_cnt>=75)) {

				if(Glb.Wk.game_system.cam_shake_set_id==pr_id){
					Glb.Wk.game_system.cam_shake_set_id = -1;
					Glb.Wk.game_system.cam_shake_flg = false;
					Glb.Wk.game_system.cam_shake_time = 0;
				}
				Glb.Wk.game_system.req_efe_idx -= 1;
				Destroy (gameObject);

				GSYS.res_unload_req_flg = 1;
			}
		}

	}
}
