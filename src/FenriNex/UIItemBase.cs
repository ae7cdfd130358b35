/*
 * Pool lifecycle hooks for UI items. Both stop the item's tweens and coroutines; Init then
 * activates the item, and Reset deactivates it.
 */
using UnityEngine;
using DG.Tweening;

namespace FenriNex
{
    public class UIItemBase : MonoBehaviour {
        public virtual void Init()
        {
            gameObject.SetActive(true);
            transform.DOKill();
            StopAllCoroutines();
        }

        public virtual void Reset()
        {
            transform.DOKill();
            StopAllCoroutines();
            gameObject.SetActive(false);
        }
    }
}
