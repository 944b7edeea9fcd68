using UnityEngine;
using sa_octal;

//
//this class periodically checks for new high-scores from the persistent data manager and then hands them on for reporting to gamecenter
//the report check is on a timer
//

public class s_leaderboard_reporter : MonoBehaviour 
{
	/// <summary>
	/// Seconds between checks; starts at 5, then set to 9 after a report or 1.5 after an empty
	/// check.
	/// </summary>
	private float report_check_duration = 5;
	private data_core dataCore;
	private Timekeeper report_timer;
	private bool connected_to_gameCenter;
	private int report_index_counter;
	bool debug_logs = false;

	//store all run indexes per puzzle type below to keep the checker nice and clean
	//each check looks at the next run index in this list
	private int[] leader_runs = new int[] {101,102,103,104 ,201,202,203,204 };
	
	// Use this for initialization
	void Start () 
	{
		// The timer is built with the time scale current at start, so a later timeScale change is
		// not picked up here.
		report_timer = new Timekeeper(Time.timeScale);

		dataCore = GameObject.Find("Game_Core").GetComponent<data_core>();

		if (debug_logs)
			Debug.Log ("leaderboard reporter awake");
	}
	
	public void update_reporter ( bool connected ) 
	{

		connected_to_gameCenter = connected;

		// ios_social_core calls this every frame with the signed-in state; the interval is checked
		// here.
		if (report_timer.elapsed > report_check_duration ) 
		{
			report_timer.Reset();

			if (connected_to_gameCenter) 
			{
				// One run is checked per interval, so a full sweep of the eight runs takes at
				// least eight intervals.
				look_for_new_score_to_report(  );
			} 
			else 
			{
				if (debug_logs)
				{
					bn_engine.super_log("reporter: not connected to gamecenter");
				}
			}
		}
	}

	private void look_for_new_score_to_report(  ) 
	{
		if (Debug.isDebugBuild)
			Debug.Log ("leaderboard reporter: checking for scores to report");
			
		// The index is advanced before the lookup, so the first check reads run 102 rather than
		// 101; it wraps back to 0 after 204.
		report_index_counter++;
		
		if (report_index_counter >= leader_runs.Length)
			report_index_counter = 0;
			
		int run = leader_runs [report_index_counter];
		
		if (check_run (run) ) 
		{
			//just reported, slow it down
			report_check_duration = 9;
		} 
		else 
		{
			//nothing reported, speed up search a little
			report_check_duration = 1.5f;
		}
	}

	bool check_run ( int run )
	{
		if (debug_logs)
		{
			bn_engine.super_log("reporter: checking run " + run);
		}

		// A run counts as unreported only if its best score is above zero, so runs never played
		// are skipped.
		if (!dataCore.is_highest_score_reported (run) && dataCore.get_highest_score (run) > 0)
		{
			report_run_score_to_gameCenter (run);
			return true;//we reported
		}

		return false;//no scores to report
	}

	/// <summary>
	/// The reported flag is set only through this call, so a run keeps counting as unreported until
	/// it is made.
	/// </summary>
	public void notify_dataCore_score_reported( int run ) 
	{
		dataCore.set_highest_score_reported(run);
	}


	public void report_run_score_to_gameCenter( int run )
	{
		long score = dataCore.get_highest_score (run);

		// The run is marked reported only when the service answers success.
		Social.ReportScore (score, bn_engine.get_gamecenter_leaderboard_title (run), success => {
			if (success)
				notify_dataCore_score_reported (run);
		});
	}

}
