// Stands in for DOTween's DOGetter: reads the value a generic tween moves.
namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
}
