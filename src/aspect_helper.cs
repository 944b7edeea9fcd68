/*
 * Reports whether the screen is tall by dividing its long side by its short side, so portrait and
 * landscape give the same answer.
 */
using UnityEngine;

public class aspect_helper : MonoBehaviour
{
	// returns true if device is tall
	public static bool is_tall_screen()
	{
	float aspect_ratio = (float)Screen.width/(float)Screen.height;
	
		if(Screen.height > Screen.width)	
		aspect_ratio = (float)Screen.height/(float)Screen.width;
		
		if(Debug.isDebugBuild)
		Debug.Log("resolution:" + debug_screen_log() + " + aspect ratio: " + aspect_ratio);

		
		// A 960x640 screen gives exactly 1.5 and is not tall, while 1136x640 gives 1.775 and is.
		if(aspect_ratio > (1.5f + 0.001f))
		{
				if(Debug.isDebugBuild)
				Debug.Log("is tall");
			
			return true;	
		}
		
		return false;
	}
	
	
	public static string debug_screen_log()
	{
		string result = string.Empty;
		
		result += "wxh:" + (Screen.width).ToString() + "x" + (Screen.height).ToString();
		
		return result;
	}
}
