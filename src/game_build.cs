/*
 * Each getter returns one hard-coded value, so changing the build target means editing these
 * returns.
 */
using UnityEngine;

public class game_build : MonoBehaviour {
	
	public enum store{apple, amazon, google, hot3};
	
	public enum strategy
	{
		normal,
		free_in_app,
		free_link
	}
	
	public static store get_build()
	{
		store s = store.google;
		
		return s;
	}
	
	 public static strategy get_strat()
	 {
	 	strategy s = strategy.free_in_app;
		
	 	return s;
	 }
	
	public static string get_id()
	{
		string str = "db";
		
		return str; 
	}
}
