using UnityEngine;

/// <summary>
/// One animation step that a jBit_Player plays each frame.
/// </summary>
public class jBit : MonoBehaviour {
	
	public virtual void play_bit () {
	}
}
