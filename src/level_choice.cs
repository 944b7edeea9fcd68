/*
 * Builds a vertical column of level buttons under this object at start, one per level. Each clone
 * of lvl_button_source gets a send-message component carrying choose_puzzle_NEW and a level
 * number, then is moved into its own slot of this object's bounding box.
 */
using UnityEngine;

public class level_choice : MonoBehaviour  {

	public GameObject lvl_button_source;
	public Material button_mat;
	public int lvls = 5;

	void Start () {
		create_vertical_level_buttons (lvls);
	}

	public void create_vertical_level_buttons (int count)
	{
		for( var i = 0; i < count; i++)
		{
			var new_button = Instantiate(lvl_button_source) as GameObject;
			new_button.renderer.sharedMaterial = button_mat;
			new_button.name = "lvl_button";
			ngui_button_send_message n_scr = new_button.AddComponent<ngui_button_send_message>();
			n_scr.UI_Action = ui_action.choose_puzzle_NEW;
			// Level numbers are 1-based, so the first button sends 1.
			n_scr.extra_value = i+1;
			bn_engine.move_and_parent (new_button, gameObject);
			place_mesh_vertical (new_button, count, i);
		}
	}

	/// <summary>
	/// Only the local y changes; x and z keep the values the button had after parenting.
	/// </summary>
	private void place_mesh_vertical (GameObject g, int slotCount, int slot)
	{
		Vector3 g_LP = g.transform.localPosition;

		float ySlot = bn_engine.get_division_height_in_bounding_box (gameObject, slotCount, slot);

		g.transform.localPosition = new Vector3 (g_LP.x, ySlot, g_LP.z);
	}
}
