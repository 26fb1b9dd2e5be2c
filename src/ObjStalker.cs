using UnityEngine;

// Effect component: follows tag_obj as its child would, keeping the offset it had when tag_obj
// was set.
public class ObjStalker : MonoBehaviour {
	public GameObject tag_obj;
	private GameObject kp_obj;
	private Vector3 ofs;

	private void Update(){
		if( tag_obj==null ){
			return;
		}
		if( kp_obj!=tag_obj ){
			kp_obj = tag_obj;
			ofs = transform.position - tag_obj.transform.position;
		}
		transform.position = tag_obj.transform.position + ofs;
	}
}
