/// <summary>
/// The kind of item an n_placer places on its line.
/// </summary>
public enum b_type
{
	normal,
	soiled_1,
	blue
}
