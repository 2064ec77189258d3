using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// Used to fix IL2CPP errors when doing certain kinds of casting
    /// </summary>
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// True when the component is T or derives from or implements T. A null component gives
        /// false.
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }
}
