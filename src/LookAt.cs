using System;
using UnityEngine;

// Effect component: keeps its object turned toward the point trigger.
public class LookAt : MonoBehaviour {
	public Vector3 trigger;

	private void Update(){
		Vector3 d = trigger - transform.position;
		float yaw = (float)(Math.Atan2( d.x ,d.z ) * 180 / Math.PI);
		float pitch = (float)(-Math.Atan2( d.y ,Math.Sqrt( d.x*d.x + d.z*d.z ) ) * 180 / Math.PI);
		transform.eulerAngles = new Vector3( pitch ,yaw ,0 );
	}
}
