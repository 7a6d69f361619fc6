// Stand-in for DOTween (DG.Tweening.DOTween): the entry point the game uses to make sequences.
namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// A new empty sequence, playing from the next frame on.
        /// </summary>
        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }
    }
}
