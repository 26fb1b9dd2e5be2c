using UnityEngine;

public class star3 : MonoBehaviour {

	private ParticleSystem ps;

	// Use this for initialization
	void Start () {
		ps = (ParticleSystem)GetComponent("ParticleSystem");
	}
	
	// Update is called once per frame
	void Update () {
		if (ps!=null && !ps.IsAlive()) {
			Destroy (gameObject);

			// Raises the shared unload request so the destroyed effect's assets can be freed.
			GSYS.res_unload_req_flg = 1;
		}
	}
}
