/*
 * Records the object's world position and rotation in Awake and restores both in
 * revert_to_original_pos_rot.
 */
using UnityEngine;

public class machine : MonoBehaviour {

	public Vector3 original_pos;
	public Quaternion original_rot;
	
	void Awake () {
		original_pos = transform.position;
		original_rot = transform.rotation;
	}

	public void revert_to_original_pos_rot () {
		transform.position = original_pos;
		transform.rotation = original_rot;
		
	}

}
