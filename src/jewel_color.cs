/// <summary>
/// A jewel's colour; default_color shows as black.
/// </summary>
public enum jewel_color
{
	default_color,
	black,
	red,
	blue,
	green,
	magenta
}
