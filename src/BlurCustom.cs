using DG.Tweening;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// The blur behind the overlays. Its amount is tweened in and out here; drawing the blurred frame is
    /// the renderer's work.
    /// </summary>
    public class BlurCustom : MonoBehaviour
    {
        /// <summary>
        /// 0 is no blur and 1 the full blur.
        /// </summary>
        public float blurAmount;

        /// <summary>
        /// While frozen, the last blurred frame stays on screen instead of a new one being blurred.
        /// </summary>
        public bool freeze;

        public void DisableBlur()
        {
            blurAmount = 0f;
            freeze = false;
            enabled = false;
        }

        public Tweener BlurIn(float duration)
        {
            enabled = true;
            freeze = false;
            return DOTween.To(() => blurAmount, amount => blurAmount = amount, 1f, duration);
        }

        public Tweener BlurOut(float duration)
        {
            freeze = false;
            return DOTween.To(() => blurAmount, amount => blurAmount = amount, 0f, duration);
        }
    }
}
