/// <summary>
/// UIRecoverSelect imports this namespace; nothing of its own lives in it.
/// </summary>
namespace Stores
{
}
