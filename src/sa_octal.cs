/// <summary>
/// The namespace that anim_core and s_leaderboard_reporter import; nothing in it is used.
/// </summary>
namespace sa_octal
{
}
