/*
 * Serializable record of one spline's name, world pose, node poses and modes; spline_database
 * fills it from scene splines and rebuilds splines from it.
 */
using UnityEngine;

[System.Serializable] 
public class spline_profile
{
	/// <summary>
	/// Lookup key; getProfile returns a profile named "null" when nothing matches.
	/// </summary>
	public string name;
	/// <summary>
	/// Same length as node_positions; index t is rebuilt as child node "0001" plus t.
	/// </summary>
	public Quaternion[] node_rotations;
	public Vector3[] node_positions;
	public Vector3 spline_position;
	public Quaternion spline_rotation;

	//separate spline settings like tangent controle
	public Spline.InterpolationMode interpolationMode;
	public Spline.UpdateMode updateMode  ;
	public Spline.RotationMode rotationMode = Spline.RotationMode.Tangent;
	public Spline.TangentMode tangentMode = Spline.TangentMode.UseTangents;
}
