/*
 * Serves colors set in the inspector by name from a dictionary built in Start, so get_entry needs
 * Start to have run first; an unknown name is logged and answered with black.
 */
using UnityEngine;
using System.Collections.Generic;

public class sa_color_library : MonoBehaviour
{
	
    private Dictionary<string,Color> dictionary;
	
	public Color bg_red;
	public Color bg_dark_red;
	public Color bg_light_blue;
	

	void Start ()
	{
		init_dictionary();
	}
	
	private void init_dictionary()
	{
		dictionary = new Dictionary<string,Color>();
		
		dictionary.Add("bg_red", bg_red);
		dictionary.Add("bg_dark_red", bg_dark_red);
		dictionary.Add("bg_light_blue", bg_light_blue);
	}
	
	public Color get_entry(string name)
	{
		if(dictionary.ContainsKey(name))
		{
			return dictionary[name];
		}
		else
		{
			Debug.Log("color dictionary not found: " + name);
			return (Color.black);
		}
	}

}
