// Stands in for DOTween's DOSetter: writes the value a generic tween moves.
namespace DG.Tweening
{
    public delegate void DOSetter<in T>(T value);
}
