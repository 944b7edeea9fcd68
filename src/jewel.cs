/*
 * Stores a jewel's colour, type, position along the spline and selection. get_color maps the
 * colour to a Unity colour, and the default or any unlisted colour gives black.
 */
using UnityEngine;

public class jewel : MonoBehaviour
{
    public jewel_color j_color;
    public jewel_type type = jewel_type.three_sided;

    public float point_on_spline;
    public bool selected;

    public Color get_color()
   	{
        if (j_color == jewel_color.default_color)
            return Color.black;

        if (j_color == jewel_color.blue)
            return Color.blue;

        if (j_color == jewel_color.red)
            return Color.red;

        if (j_color == jewel_color.green)
            return Color.green;

        if (j_color == jewel_color.magenta)
            return Color.magenta;

        return Color.black;
    }
}
