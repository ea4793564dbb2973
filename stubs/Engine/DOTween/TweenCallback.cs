// Stands in for DOTween's TweenCallback: the delegate of a tween's onUpdate, onComplete and a sequence's inserted callbacks.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
