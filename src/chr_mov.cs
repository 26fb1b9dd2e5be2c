using UnityEngine;

// Effect component: moves the acting character through the points of mv_dat in turn. Each point
// starts wait seconds after the effect (plus the requested effect delay) from where the character
// then is, and is reached after time seconds; ParticleScript2 offsets the points by their mode.
public class chr_mov : MonoBehaviour {
	public TMoveData[] mv_dat;
	private GameObject kp_act_obj;
	private Vector3 st_pos;
	private int idx;
	private bool st_flg;
	private float act_time;

	private void Awake(){
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
		foreach( TMoveData mv in mv_dat ){
			mv.wait += Glb.Wk.game_system.req_efe_delay;
		}
	}

	private void Update(){
		while( kp_act_obj!=null && idx < mv_dat.Length && mv_dat[idx].wait <= act_time ){
			TMoveData mv = mv_dat[idx];
			if( !st_flg ){
				st_pos = kp_act_obj.transform.position;
				st_flg = true;
			}
			float per = mv.time!=0 ? (act_time - mv.wait) / mv.time : 1;
			kp_act_obj.transform.position = Vector3.Lerp( st_pos ,new Vector3( mv.x ,mv.y ,mv.z ) ,per );
			if( per < 1 ){
				break;
			}
			idx++;
			st_flg = false;
		}
		act_time += Time.deltaTime;
	}
}
