/*
 * Spawns a copy of the particle prefab at (x, y) with depth 200, unrotated, on the end_cam_layer
 * layer read from game_system.
 */
using UnityEngine;

public class ParticleScript : MonoBehaviour
{
	public GameObject particle;

	private void Start(){}
	
	public void make_particle(float x, float y)
	{
		Vector3 pos = new Vector3(x, y, 200.0f);
		GameObject point = Instantiate(particle, pos, Quaternion.identity);
		point.layer = Glb.Wk.game_system.end_cam_layer;
	}
	
	private void Update(){}
}
