/// <summary>
/// What a UI button asks of gameplay_director.process_button_message.
/// </summary>
public enum ui_action
{
	debug_gc_test_level,
	choose_puzzle_NEW,
	preview_mode,
	quit_preview,
	back,
	debug_url_test,
	clear_current_match,
	choose_level,
	play_marathon,
	leaderboard_view,
	storekit_restore_purchases,
	button_no,
	button_yes,
	debug_forward_next_level,
	button_ok,
	options_on,
	options_off
}
