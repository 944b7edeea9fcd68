using UnityEngine;

/// <summary>
/// Signs the local user in to the social service and hands the leaderboard reporter on Game_Core
/// the signed-in state each frame.
/// </summary>
public class ios_social_core : MonoBehaviour {
	
	private s_leaderboard_reporter reporter;
	
	void Start () {
		reporter = GetComponent<s_leaderboard_reporter>();
		Social.localUser.Authenticate (success => Debug.Log ("signed in: " + success));
	}
	
	void Update () {
		reporter.update_reporter (Social.localUser.authenticated);
	}
}
