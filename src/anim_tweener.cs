using UnityEngine;

/// <summary>
/// Tweens its target onto this guide's position and rotation; revert_and_stop puts the target back.
/// </summary>
public class anim_tweener : MonoBehaviour {
	
	public GameObject target;
	public float time = 2f;
	private Vector3 start_position;
	private Vector3 start_rotation;
	
	public void play () {
		start_position = target.transform.position;
		start_rotation = target.transform.eulerAngles;
		iTween.MoveTo (target, iTween.Hash ("position", transform.position, "time", time, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.RotateTo (target, iTween.Hash ("rotation", transform.eulerAngles, "time", time, "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	public void revert_and_stop () {
		iTween.Stop (target);
		target.transform.position = start_position;
		target.transform.eulerAngles = start_rotation;
	}
}
