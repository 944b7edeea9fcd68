using UnityEngine;

/// <summary>
/// An item an n_placer moves along its line; soiled items keep the line from clearing.
/// </summary>
public class bannana : MonoBehaviour {
	public b_type type;
	public bool soiled;
	public float point_on_spline;
	public Material soiled_mat;
	public Material blue_mat;
}
