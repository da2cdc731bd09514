/// <summary>
/// The tables import this namespace; nothing of theirs lives in it yet.
/// </summary>
namespace GameDefine
{
}
