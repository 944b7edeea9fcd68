using UnityEngine;

/// <summary>
/// Plays its jBits every frame while on.
/// </summary>
public class jBit_Player : MonoBehaviour {
	
	public jBit[] jBits;
	public bool on;
	
	void Update () {
		if (on && jBits != null) {
			foreach (jBit bit in jBits) {
				bit.play_bit ();
			}
		}
	}
}
