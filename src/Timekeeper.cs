using UnityEngine;



public struct Timekeeper {
			
	public float startTime;
	public float scale;
	
	public Timekeeper(float scale) {
		startTime = Time.time;
		this.scale = scale;
	}
	
	public float elapsed { get { return (Time.time - startTime); } }
	/// <summary>
	/// Reads 0 at start and 1 after scale seconds, with no clamp, so it keeps growing past 1.
	/// </summary>
	public float normalized { get { return (Time.time - startTime) / scale; } }
	public bool up { get { return (Time.time - startTime) > scale; } }

	public void Reset() {
		startTime= Time.time;
	}
	
	public void Restart_With_Specified_Elapsed_Time(float desiredTime)
	{
		// Moving the start back makes elapsed read desiredTime at once. For example, 1.5 with
		// scale 3 gives normalized 0.5.
		startTime = Time.time - desiredTime;
	}
}


/*
 How to use:

1. use in place of time.time

Timekeeper timer = new Timekeeper(3.0f); //the number is the number of seconds to run for

2.  use standard pattern to determine when the timer is up, as follows

while(true)
{
	yield return null;

	if(timer.up) break;
}
*/
