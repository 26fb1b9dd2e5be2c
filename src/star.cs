using UnityEngine;

public class star : MonoBehaviour {

	private ParticleSystem ps;

	// Use this for initialization
	void Start () {
		ps = (ParticleSystem)GetComponent("ParticleSystem");
	}
	
	// Update is called once per frame
	void Update () {
		// Forces the effect onto the end-camera layer every frame, even if something else changes
		// it.
		if (gameObject.layer != Glb.Wk.game_system.end_cam_layer)
			gameObject.layer = Glb.Wk.game_system.end_cam_layer;
		
		// Destroys the object once its particles have all died.
		if (ps!=null && !ps.IsAlive()) {
			Destroy (gameObject);
		}
	}
}
