/*
 * Rotates the object about one of its local axes at speed degrees per second while on is true,
 * using the sine_wave axis enum to pick the axis.
 */
using UnityEngine;

public class very_simple_spin : MonoBehaviour
{
	public bool on = true;
	public float speed = 1.0f;
	
	public sine_wave.sine_axis axis;
	
	// Update is called once per frame
	void Update () 
	{
		if(on)
		{
			if(axis == sine_wave.sine_axis.x)
			this.transform.Rotate(new Vector3(1, 0, 0), speed * Time.deltaTime);
			
			if(axis == sine_wave.sine_axis.y)
			this.transform.Rotate(new Vector3(0, 1, 0), speed * Time.deltaTime);
			
			if(axis == sine_wave.sine_axis.z)
			this.transform.Rotate(new Vector3(0, 0, 1), speed * Time.deltaTime);
			
		}
	}
}
