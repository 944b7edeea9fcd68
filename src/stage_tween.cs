/// <summary>
/// The side bn_engine.stageTween slides an object in from.
/// </summary>
public enum stage_tween
{
	fromDown,
	fromUp,
	fromLeft,
	fromRight
}
