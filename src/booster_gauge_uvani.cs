using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
[Serializable]
public class booster_gauge_uvani : MonoBehaviour
{
    public void Start()
    {
        checked
        {
            var animationClip = new AnimationClip();
            // Offset climbs linearly from 0 to 1 each second; Loop post-wrap restarts it at 0,
            // scrolling the texture vertically forever.
            var curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            curve.postWrapMode = WrapMode.Loop;
            // The empty path binds the curve to this GameObject's own material, not a child's.
            animationClip.SetCurve(string.Empty, typeof(Material), "_MainTex.offset.y", curve);
            this.animation.AddClip(animationClip, animationClip.name);
            this.animation.Play(animationClip.name);
        }
    }

    public void Main()
    {
    }
}
