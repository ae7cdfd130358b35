using GameFramework.ObjectPool;
using UnityEngine;

namespace FenriNex {
    /// <summary>
    /// Pool wrapper for a toast item. Create takes an instance from ReferencePool and binds the
    /// target. Release destroys the target's GameObject, and Target must be a UIItemBase or the
    /// cast throws.
    /// </summary>
    public class ShowMsgObject : ObjectBase {
        public static ShowMsgObject Create(object target) {
            ShowMsgObject showMsgObject = GameFramework.ReferencePool.Acquire<ShowMsgObject>();
            showMsgObject.Initialize(target);
            return showMsgObject;
        }

        protected override void Release(bool isShutdown) {
            UIItemBase mono = (UIItemBase)Target;
            if (mono == null)
                return;
            Object.Destroy(mono.gameObject);
        }
    }
}
