using UnityEngine;

// Effect component: moves the camera now_cam_obj from act_ver (at the actor) to tag_ver (at the
// target) over the life of the effect's particle system.
public class cam_set : MonoBehaviour {
	public Vector3 act_ver;
	public Vector3 tag_ver;
	public GameObject now_cam_obj;
	private float act_time;

	private void Update(){
		if( now_cam_obj!=null ){
			now_cam_obj.transform.position = Vector3.Lerp( act_ver ,tag_ver ,Move.per_get( gameObject ,act_time ) );
		}
		act_time += Time.deltaTime;
	}
}
