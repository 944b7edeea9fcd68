/// <summary>
/// Tells the level packs to read their unlocks again after the store has changed them.
/// </summary>
public static class purchase_handler {
	
	public static event System.Action memo_recheck_unlocks;
	
	public static void recheck_unlocks () {
		if (memo_recheck_unlocks != null) {
			memo_recheck_unlocks ();
		}
	}
}
