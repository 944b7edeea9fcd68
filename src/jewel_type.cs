/// <summary>
/// A jewel's shape, which sets how it is turned and spun.
/// </summary>
public enum jewel_type
{
	three_sided,
	two_sided,
	four_sided
}
