/// <summary>
/// Items that data_core.check_unlock answers for; world_1 and world_2 can be bought.
/// </summary>
public enum unlocks
{
	sample_1,
	world_1,
	world_2
}
