using UnityEngine;

/// <summary>
/// Holds a material in the scene so scripts can look it up by the object's name.
/// </summary>
public class mat_holder : MonoBehaviour {
	public Material mat;
}
