// Stand-in for DOTween: the game imports the namespace and calls nothing in it.
namespace DG.Tweening
{
}
