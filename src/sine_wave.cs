/*
 * Moves one local position, rotation or scale component of an object back and forth around its
 * starting value along a sine wave. Start records the chosen component as the base. Each
 * FixedUpdate computes the base plus the sine of elapsed time times speed, scaled by amount, and
 * writes it back unless no_transform is set. Because apply_sine_adjustment is public, the same
 * value can be written onto another object, and sine_adjustment exposes the raw offset.
 */
using UnityEngine;

public class sine_wave : MonoBehaviour
{
	public string editor_label;
	
	public enum sine_axis
	{
		x,
		y,
		z
	}
	
	public enum sine_type
	{
		position,
		rotation,
		scale
	}
	
	// changed to second half of sine wave to allow custom offsets
	private float startTime;
	public sine_axis axis = sine_axis.y;
	public sine_type type;
	
	public float sine_offset;
	
	/// <summary>
	/// Captured once in Start, so if axis or type is changed later the base still comes from the
	/// old component.
	/// </summary>
	private float original_value;
	
	public float sine_adjustment;
	private float adjustment;
	
	/// <summary>
	/// When set, the value is still computed every step but nothing is written, which leaves
	/// applying it to outside callers of apply_sine_adjustment.
	/// </summary>
	public bool no_transform;
	
	public float amount = 3f;
	public float speed = 10f;
	
	void Start ()
	{
		if(axis == sine_axis.x)
		{
		if(type == sine_type.position)
		original_value = gameObject.transform.localPosition.x;
		
		if(type == sine_type.rotation)
		original_value = gameObject.transform.localEulerAngles.x;
		
		if(type == sine_type.scale)
		original_value = gameObject.transform.localScale.x;
		}
		if(axis == sine_axis.y)
		{
		if(type == sine_type.position)
		original_value = gameObject.transform.localPosition.y;
		
		if(type == sine_type.rotation)
		original_value = gameObject.transform.localEulerAngles.y;
		
		if(type == sine_type.scale)
		original_value = gameObject.transform.localScale.y;
		}
		if(axis == sine_axis.z)
		{
		if(type == sine_type.position)
		original_value = gameObject.transform.localPosition.z;
		
		if(type == sine_type.rotation)
		original_value = gameObject.transform.localEulerAngles.z;
		
		if(type == sine_type.scale)
		original_value = gameObject.transform.localScale.z;
		}
		
        startTime = Time.time;
	}
	// FixedUpdate is called once per fixed update
	void FixedUpdate ()
	{
		// sine_offset shifts the phase in seconds: with speed 10 and amount 3, an offset of 0.157
		// starts the wave at sin(1.57) times 3, about +3, rather than at the base.
		sine_adjustment = Mathf.Sin((Time.time + sine_offset - startTime) * speed) * amount;
		
		adjustment = (original_value + sine_adjustment);
		
		// apply to self
		if(!no_transform)
		apply_sine_adjustment(this.gameObject);
		
	
	}
	
	/// <summary>
	/// Only the selected component is replaced; the other two are read back from the target so they
	/// keep their current values.
	/// </summary>
	public void apply_sine_adjustment(GameObject target)
	{
		if(type == sine_type.position)
		{
		if(axis == sine_axis.x)
		target.transform.localPosition = new Vector3(adjustment, target.transform.localPosition.y, target.transform.localPosition.z);
		
		if(axis == sine_axis.y)
		target.transform.localPosition = new Vector3(target.transform.localPosition.x, adjustment, target.transform.localPosition.z);
		
		if(axis == sine_axis.z)
		target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, adjustment);
		}
		if(type == sine_type.rotation)
		{
		if(axis == sine_axis.x)
		target.transform.localEulerAngles = new Vector3(adjustment, target.transform.localEulerAngles.y, target.transform.localEulerAngles.z);
		
		if(axis == sine_axis.y)
		target.transform.localEulerAngles = new Vector3( target.transform.localEulerAngles.x,adjustment, target.transform.localEulerAngles.z);
		
		if(axis == sine_axis.z)
		target.transform.localEulerAngles = new Vector3(target.transform.localEulerAngles.x, target.transform.localEulerAngles.y, adjustment);
		}
		if(type == sine_type.scale)
		{
		if(axis == sine_axis.x)
		target.transform.localScale = new Vector3(adjustment, target.transform.localScale.y, target.transform.localScale.z);
		
		if(axis == sine_axis.y)
		target.transform.localScale = new Vector3( target.transform.localScale.x,adjustment, target.transform.localScale.z);
		
		if(axis == sine_axis.z)
		target.transform.localScale = new Vector3(target.transform.localScale.x, target.transform.localScale.y, adjustment);
		}
	}
}
