using UnityEngine;
using PreviewLabs;

/// <summary>
/// Talks to the app store. Only a purchase that the store completes, or a restore of one, unlocks a
/// world; the product id is the unlock's name.
/// </summary>
public class purchase_core : MonoBehaviour {
	
	private data_core dataCore;
	private gameplay_director gameplayDirector;
	
	void Awake () {
		dataCore = GetComponent<data_core>();
		gameplayDirector = GetComponent<gameplay_director>();
	}
	
	public bool connected_to_store () {
		return AppStore.reachable;
	}
	
	public void buy_unlock (unlocks item) {
		AppStore.Purchase (item.ToString (), bought => {
			if (bought) {
				unlock (item);
			}
			else {
				Debug.Log ("purchase not completed: " + item);
			}
		});
	}
	
	public void restore_purchases () {
		AppStore.RestorePurchases (products => {
			foreach (string product in products) {
				unlock ((unlocks)System.Enum.Parse (typeof(unlocks), product));
			}
			gameplayDirector.restore_message (products.Length > 0 ? "Purchases Restored" : "No Purchases To Restore");
		});
	}
	
	/// <summary>
	/// Runs one restore per install, the first time the store can be reached.
	/// </summary>
	public void handle_first_time_restore_transactions_if_needed () {
		if (!dataCore.is_restore_transactions_completed_once () && connected_to_store ()) {
			dataCore.set_restore_transactions_completed_once ();
			restore_purchases ();
		}
	}
	
	public void debug_clear_purchase_data () {
		PlayerPrefs.SetBool ("unlock_status_world_1", false);
		PlayerPrefs.SetBool ("unlock_status_world_2", false);
		PlayerPrefs.SetBool ("restore_trans_completed_once", false);
		dataCore.save_data ();
	}
	
	private void unlock (unlocks item) {
		int world = 0;
		if (item == unlocks.world_1) {
			dataCore.unlock_world_1 ();
			world = 1;
		}
		if (item == unlocks.world_2) {
			dataCore.unlock_world_2 ();
			world = 2;
		}
		dataCore.save_data ();
		gameplayDirector.check_all_unlocks_unlocked ();
		purchase_handler.recheck_unlocks ();
		// played after the recheck, which stops any running pack animation
		bn_engine.lvl_pak_purchase_animation (world);
	}
}
