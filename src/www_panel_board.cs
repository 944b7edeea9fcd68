/*
 * Opens a board web page when the attached widget is pressed, adding the store platform code and
 * build id to the URL.
 */
using UnityEngine;

public class www_panel_board : MonoBehaviour
{

    private string site = "http://www.drasavan.example/app_extras/panel/board.htm";
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            string site_to_open = get_board_url();

            Application.OpenURL(site_to_open);
        }
    }

    public string get_board_url()
    {
        // For a Google build this gives the site followed by ?=and?=app_ and the build id.
        string url_to_return = site + "?=" + get_platform() + "?=app_" + game_build.get_id();

        return url_to_return;
    }

	public string get_platform()
	{
		// Any store other than these three falls back to ios.
		if(game_build.get_build() == game_build.store.apple)
		{
			return("ios");
		}

		if(game_build.get_build() == game_build.store.amazon)
		{
			return("kin");
		}

		if(game_build.get_build() == game_build.store.google)
		{
			return("and");
		}

		//default
		return("ios");
	}

}
