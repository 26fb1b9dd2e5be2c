/*
 * Serializable holder of six floats: x, y, z, angle, time and wait.
 */
using UnityEngine;


[System.Serializable]
public class TRotData{
	public float x;
	public float y;
	public float z;
	public float angle;
	public float time;
	public float wait;
};
