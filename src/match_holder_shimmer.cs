/*
 * Plays a one-off half-second flash on this object. start_shine arms a timer that Update advances
 * each frame, fading an additive shader value from 2 to 0 while a slight x widening shrinks back
 * to the cached scale. Start must run first, since it caches the material and the original scale.
 */
using UnityEngine;

public class match_holder_shimmer : MonoBehaviour {

	private float lerp_length = .5f;
	private Material mat;
	private float lerp_timer = 0f;
	private bool activated = false;
	private Vector3 original_local_scale;

	void Start () {
		original_local_scale = gameObject.transform.localScale;
		// Reading renderer.material gives this object its own material instance, so the flash does
		// not touch other objects.
		mat = gameObject.renderer.material;
		mat.SetFloat("_Extra_Additive", 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(activated && lerp_timer < lerp_length)
		{
			lerp_timer += Time.deltaTime;
			// For example, at 0.25 s the amount is 0.5, giving shine 1 and an x-scale of +0.02;
			// the last frame reaches 1.
			float lerp_amount = lerp_timer / lerp_length;

			if(lerp_amount > 1)
				lerp_amount = 1;

			apply_shine(lerp_amount);
			apply_scale_anim(lerp_amount);
		}
	}

	public void start_shine()
	{
		activated = true;
		// Resetting the timer lets a repeat call restart the flash at full brightness.
		lerp_timer = 0f;
	}

	private void apply_shine(float lerp_amount)
	{
		float orig_shine = 2;
		float new_shine = 0;
		float cur_shine = Mathf.Lerp(orig_shine, new_shine, lerp_amount);
		mat.SetFloat("_Extra_Additive", cur_shine);
	}

	private void apply_scale_anim(float lerp_amount)
	{
		float orig_scale = .04f;
		float new_scale = 0f;
		float cur_scale = Mathf.Lerp(orig_scale, new_scale, lerp_amount);

		transform.localScale = new Vector3(original_local_scale.x + cur_scale, original_local_scale.y, original_local_scale.z);
	}
}
