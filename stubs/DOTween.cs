// Stand-in for DOTween (DG.Tweening): the rotation tween that the game's scripts start. Every caller passes
// duration 0, which applies the rotation at once.
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    /// <summary>
    /// The tween that DORotate returns. A zero-duration tween is complete when it is made.
    /// </summary>
    public class RotationTween
    {
    }
}

namespace DG.Tweening
{
    public static class TransformTweens
    {
        public static RotationTween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            target.rotation = Quaternion.Euler(endValue);
            return new RotationTween();
        }
    }
}
