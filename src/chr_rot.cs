using UnityEngine;

// Effect component: turns the acting character by the steps of rot_dat: each turns it by angle
// degrees about the axis (x,y,z), starting wait seconds after the effect and taking time seconds.
public class chr_rot : MonoBehaviour {
	public TRotData[] rot_dat;
	private GameObject kp_act_obj;
	private float[] done_angle;
	private float act_time;

	private void Awake(){
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
		done_angle = new float[rot_dat.Length];
	}

	private void Update(){
		act_time += Time.deltaTime;
		for( int i=0; kp_act_obj!=null && i<rot_dat.Length; i++ ){
			TRotData rot = rot_dat[i];
			if( rot.wait > act_time ){
				continue;
			}
			float angle = rot.angle;
			if( rot.time!=0 && act_time - rot.wait < rot.time ){
				angle = rot.angle * (act_time - rot.wait) / rot.time;
			}
			kp_act_obj.transform.Rotate( new Vector3( rot.x ,rot.y ,rot.z ) * (angle - done_angle[i]) ,Space.World );
			done_angle[i] = angle;
		}
	}
}
