// The effect run. In the game, effect prefabs carry these scripts and Unity runs them; there are
// no prefabs here, so, given a script name, this builds the object a prefab would hold (a particle
// system with a duration, the script with its inspector values, the children it looks up), beside
// an acting character with named parts and a target, makes it as the game does (Instantiate, or
// the spawner scripts' make_particle calls) and runs frames until it is destroyed or its list
// ends, printing its state each frame.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Effects
{
	public static readonly string[] scripts = { "star", "star2", "star3", "motion", "tag_mov", "parts_pos_mov", "parts_stalker", "ParticleScript", "ParticleScript2" };

	public static GameObject actor;
	public static GameObject target;

	/// <summary>Makes the effect of this script in a built scene; its list lasts that many seconds (0: until it is destroyed).</summary>
	public static GameObject Make(gameSystem game, string script, out float lasts)
	{
		actor = new GameObject("Actor");
		actor.AddComponent<Animation>();
		Part(actor, "Head", new Vector3(0, 1.6f, 0));
		Part(actor, "Hand_R", new Vector3(0.4f, 1f, 0.2f));
		target = new GameObject("Target");
		target.transform.position = new Vector3(3, 0, 0);
		game.now_act_ply_obj = actor;
		game.now_act_ply_obj_idx = 0;
		game.now_ply_motion_name = "wait";
		game.now_tag_obj = target;
		game.now_tag_pos = target.transform.position;
		lasts = 0;
		GameObject prefab = Prefab("ef_" + script, 1f);
		switch (script)
		{
			case "star":
				prefab.AddComponent<star>();
				return UnityEngine.Object.Instantiate(prefab);
			case "star3":
				prefab.AddComponent<star3>();
				return UnityEngine.Object.Instantiate(prefab);
			case "star2":
				Star2(prefab);
				game.req_efe_size = 2;
				game.req_efe_delay = 0.2f;
				game.req_efe_idx = 1;
				return UnityEngine.Object.Instantiate(prefab);
			case "motion":
				prefab.AddComponent<motion>().mo_dat = new[] {
					new MotionData { mo_name = "attack", fade_time = 0, wait = 0, ply_spd = 1.5f },
					new MotionData { mo_name = "end", fade_time = 0.2f, wait = 0.6f, ply_spd = 1 },
				};
				lasts = 1f;
				return UnityEngine.Object.Instantiate(prefab);
			case "tag_mov":
				prefab.AddComponent<tag_mov>().mv_dat = new[] {
					new TMoveData { x = 3, y = 1, z = 0, wait = 0, time = 0.5f },
					new TMoveData { x = 1, y = 0, z = 0, wait = 0.5f, time = 0.5f },
				};
				lasts = 1.1f;
				return UnityEngine.Object.Instantiate(prefab);
			case "parts_pos_mov":
				prefab.AddComponent<parts_pos_mov>().parts_name = "Hand_R";
				prefab.AddComponent<Move>().target = new Vector3(3, 1, 0);
				return UnityEngine.Object.Instantiate(prefab);
			case "parts_stalker":
				prefab.AddComponent<parts_stalker>().parts_name = "Head";
				prefab.AddComponent<Move>().target = new Vector3(3, 1, 0);
				return UnityEngine.Object.Instantiate(prefab);
			case "ParticleScript":
			{
				prefab.AddComponent<star>();
				var spawner = new GameObject("Spawner").AddComponent<ParticleScript>();
				spawner.particle = prefab;
				spawner.make_particle(1, 2);
				return Made(prefab.name);
			}
			case "ParticleScript2":
			{
				var bolt = Part(prefab, "bolt", new Vector3(0, 0, 0));
				bolt.AddComponent<ParticleSystem>().duration = 0.5f;
				bolt.AddComponent<Move>().target = new Vector3(0, 1, 0);
				bolt.AddComponent<LookAt>();
				Star2(prefab);
				prefab.AddComponent<SeWait>();
				prefab.AddComponent<AudioSource>().clip = new AudioClip { name = "Sound/ef_hit" };
				prefab.AddComponent<chr_mov>().mv_dat = new[] { new TMoveData { mode = 3, x = -0.5f, y = 0, z = 0, wait = 0, time = 0.3f } };
				prefab.AddComponent<chr_rot>().rot_dat = new[] { new TRotData { x = 0, y = 1, z = 0, angle = 90, time = 0.3f, wait = 0.2f } };
				prefab.AddComponent<cam_set>();
				prefab.AddComponent<ObjStalker>();
				game.req_efe_delay = 0.1f;
				var spawner = new GameObject("Spawner").AddComponent<ParticleScript2>();
				spawner.make_particle2("Effect/" + prefab.name, 0, 0, 0, 1, 1, 1, 0, 1, target.transform.position, actor.transform.position, 0.8f, "", 1, true);
				return Made(prefab.name);
			}
		}
		throw new ArgumentException("no such effect script: " + script + " (" + string.Join(", ", scripts) + ")");
	}

	/// <summary>Runs the effect of the script for up to that many frames, printing its state each frame.</summary>
	public static void Run(Player player, string script, int frames, TextWriter output)
	{
		gameSystem game = player.game;
		GameObject ef = Make(game, script, out float lasts);
		float end = Time.time + lasts;
		for (int i = 0; i < frames && ef != null && (lasts == 0 || Time.time < end); i++)
		{
			if (script == "parts_stalker") actor.transform.position = actor.transform.position + new Vector3(0.1f, 0, 0);
			player.Frame();
			output.WriteLine(State(player, game, ef));
		}
		output.WriteLine("{0}: effect {1} {2}", player.frame, script, ef == null ? "destroyed" : "list ended");
	}

	static string State(Player player, gameSystem game, GameObject ef)
	{
		var s = new System.Text.StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "{0}: effect", player.frame);
		if (ef != null) s.AppendFormat(" {0} pos {1} layer {2}", ef.name, ef.transform.position, ef.layer);
		Move move = ef == null ? null : ef.GetComponentsInChildren<Move>().FirstOrDefault();
		if (move != null) s.AppendFormat(" move {0} {1}->{2}", move.transform.position, move.trigger, move.target);
		s.AppendFormat(" actor {0} plays [{1}] turned {2}", actor.transform.position, string.Join(",", actor.GetComponent<Animation>().playing), actor.transform.eulerAngles);
		s.AppendFormat(" target {0} camera {1}", target.transform.position, game.gcam_kp.transform.position);
		s.AppendFormat(" shake {0}/{1}/{2} flash {3},{4},{5} x{6} efe_idx {7} unload {8}", game.cam_shake_set_id, game.cam_shake_flg, game.cam_shake_time,
			game.cam_flush_flg[0], game.cam_flush_flg[1], game.cam_flush_flg[2], game.cam_flush_num[0], game.req_efe_idx, GSYS.res_unload_req_flg);
		return s.ToString();
	}

	static void Star2(GameObject prefab)
	{
		prefab.AddComponent<star2>();
		prefab.AddComponent<TrailRenderer>();
		Part(prefab, "shake", new Vector3(0, 0, 0)).AddComponent<ParticleSystem>().duration = 0.5f;
		var flush = Part(prefab, "flush", new Vector3(0, 0, 0)).AddComponent<ParticleSystem>();
		flush.duration = 0.2f;
		flush.startColor = new Color(1, 0.5f, 0, 1);
		flush.startSize = 2;
		Resources.Add("Effect/" + prefab.name, prefab);
	}

	/// <summary>An effect prefab: out of the scene, with a particle system of that duration.</summary>
	static GameObject Prefab(string name, float duration)
	{
		var prefab = new GameObject(name);
		Resources.Add("Effect/" + name, prefab);
		prefab.AddComponent<ParticleSystem>().duration = duration;
		return prefab;
	}

	static GameObject Part(GameObject parent, string name, Vector3 position)
	{
		var part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.position = position;
		return part;
	}

	static GameObject Made(string prefabName)
	{
		foreach (GameObject go in Engine.objects)
			if (go.name == prefabName + "(Clone)") return go;
		return null;
	}
}
