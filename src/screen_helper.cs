/*
 * Halves the screen resolution, in fullscreen, whenever either screen dimension exceeds 1200
 * pixels.
 */
using UnityEngine;

public class screen_helper : MonoBehaviour {

	public enum resolution_type { smooth, detailed };
	

	public static void resolution_change_if_applicable(){
		int w = Screen.width;
		int h = Screen.height;
		int max_limit = 1200;
		if (w > max_limit || h > max_limit)
		{
			divide_resolution();
		}
	}

	public static void divide_resolution(){
		// Integer division, so 2561x1441 becomes 1280x720.
		int w = Screen.width / 2;
		int h = Screen.height / 2;
		Screen.SetResolution(w, h, true);
		if(Debug.isDebugBuild == true){
			Debug.Log("Changing resolution: w|"+ w + " h|" + h);
		}
	}
}
