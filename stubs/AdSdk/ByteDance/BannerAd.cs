// Stand-in for the CSJ (ByteDance) banner ad: shown at the slot's size until disposed.
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class BannerAd
    {
        readonly AdSlot slot;
        bool shown;

        internal BannerAd(AdSlot slot)
        {
            this.slot = slot;
        }

        public void Show()
        {
            shown = true;
            Debug.Log("[CSJ] banner shown " + slot.codeId + " " + slot.width + "x" + slot.height);
        }

        /// <summary>
        /// Takes the banner off the screen if it is shown.
        /// </summary>
        public void Dispose()
        {
            if (shown)
            {
                shown = false;
                Debug.Log("[CSJ] banner closed " + slot.codeId);
            }
        }
    }
}
