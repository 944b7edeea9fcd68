using UnityEngine;

/// <summary>
/// Plays the AudioSource on this object at a slightly random pitch, or at a given one.
/// </summary>
public class sfx_randomizer : MonoBehaviour {
	
	public float pitch_variance = 0.1f;
	
	public void Play () {
		Play_With_Pitch_Override (1 + Random.Range (-pitch_variance, pitch_variance));
	}
	
	public void Play_With_Pitch_Override (float pitch) {
		AudioSource source = GetComponent<AudioSource>();
		source.pitch = pitch;
		source.Play ();
	}
}
