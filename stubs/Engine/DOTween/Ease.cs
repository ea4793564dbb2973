// Stands in for DOTween's Ease: the easing curves the game names (OutQuad is DOTween's default).
namespace DG.Tweening
{
    /// <summary>
    /// DOTween defines many more curves than these five.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutQuad,
        InCirc,
        OutCirc,
    }
}
