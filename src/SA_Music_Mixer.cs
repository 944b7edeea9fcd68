using UnityEngine;

/// <summary>
/// Has no behaviour yet; the Start and Update bodies are empty.
/// </summary>
public class sa_music_mixer : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
