/*
 * Shows a row of sockets, built once from a template: the first slot_limit sockets show a hole,
 * and the first match_count show a piece. reset must run before display or show_slot, because it
 * fills sockets on first use.
 */
using UnityEngine;

public class match_counter : MonoBehaviour {
	public GameObject[] sockets;
	public GameObject slot_source;
	public int socket_count = 5;
	int slot_limit = 5;
	int currently_displayed;
	public bool slots_created;
	// Use this for initialization
	void Start () {
	
	}
	
	
	/// <summary>
	/// Hides every hole and piece, then shows holes for the first slots sockets; slots must not
	/// exceed sockets.Length.
	/// </summary>
	public void reset(int slots){
		slot_limit = slots;
		if(!slots_created)
		{
			create_fresh();
		}
		for(int i = 0; i < sockets.Length; i++){
			NGUITools.SetActive(sockets[i].transform.Find("peice").gameObject, false);
			NGUITools.SetActive(sockets[i].transform.Find("hole").gameObject, false);
		}
		Debug.Log("^^^^^^ recreating match counter: " + slot_limit);
		for(int i = 0; i < slot_limit; i++){
			NGUITools.SetActive(sockets[i].transform.Find("hole").gameObject, true);
		}
		display(0);
	}
	
	public void show_slot(bool show, int slot){
		sockets[slot].transform.Find("hole").renderer.enabled = show;
	}
	
	public void display(int match_count){
			// Skipped when the count is unchanged; reset has already hidden every piece, so its
			// display(0) is correct even when skipped.
			if(match_count != currently_displayed){	
			
			for(int i = 0; i < sockets.Length; i++){
					NGUITools.SetActive(sockets[i].transform.Find("peice").gameObject, false);
				}
			
			for(int i = 0; i < match_count; i++){
					NGUITools.SetActive(sockets[i].transform.Find("peice").gameObject, true);
				}
			
			currently_displayed = match_count;
		}
	}
	
	private void create_fresh(){
		sockets = bn_engine.create_gameobjects_horizontally(gameObject, socket_count, slot_source);
		nGUI_scale_fix();
		slots_created = true;
	}
	
	private void nGUI_scale_fix() {
		for(int i = 0; i < sockets.Length; i++){
			sockets[i].transform.localScale = slot_source.transform.localScale;
		}
	}
	
}
