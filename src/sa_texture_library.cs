/*
 * Serves textures set in the inspector by name from a dictionary built in Start, so get_entry
 * needs Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class sa_texture_library : MonoBehaviour
{
	
    private Dictionary<string,Texture2D> dictionary;
	
	public Texture2D error_tex;	
	
	public Texture2D side_light;
	public Texture2D gold_1;
	
	public Texture2D pig_red;
	public Texture2D bass_blk;
	public Texture2D blue_1;
	public Texture2D green_1;
	public Texture2D metal_1;
	public Texture2D gold_blk;
	public Texture2D dark_3;
	
	void Start ()
	{
		init_dictionary();
	}
	
	private void init_dictionary()
	{
		dictionary = new Dictionary<string,Texture2D>();
		
		// error_tex must stay registered, because get_entry returns it for every unknown name.
		// Each key matches its field name, so adding a texture means adding both a field and an
		// Add call; a duplicate key makes Add throw.
		dictionary.Add("error_tex", error_tex);
		dictionary.Add("side_light", side_light);
		dictionary.Add("gold_1", gold_1);
		
		dictionary.Add("pig_red", pig_red);
		dictionary.Add("bass_blk", bass_blk);
		dictionary.Add("blue_1", blue_1);
		dictionary.Add("green_1", green_1);
		dictionary.Add("metal_1", metal_1);
		dictionary.Add("gold_blk", gold_blk);
		dictionary.Add("dark_3", dark_3);
	}
	
	public Texture2D get_entry(string name)
	{
		if(dictionary.ContainsKey(name))
		{
			return dictionary[name];
		}
		else
		{
			Debug.Log("color dictionary not found: " + name);
			return (dictionary["error_tex"]);
		}
	}

}
