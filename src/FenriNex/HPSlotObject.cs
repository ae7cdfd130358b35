/*
 * Pool wrapper for a UI item. Create takes an instance from ReferencePool and binds the target.
 * Release destroys the target's GameObject, and Target must be a UIItemBase or the cast throws.
 */
using GameFramework.ObjectPool;
using UnityEngine;

namespace FenriNex
{
    public class HPSlotObject : ObjectBase
    {
        public static HPSlotObject Create(object target)
        {
            HPSlotObject hpSlotObject = GameFramework.ReferencePool.Acquire<HPSlotObject>();
            hpSlotObject.Initialize(target);
            return hpSlotObject;
        }

        protected override void Release(bool isShutdown)
        {
            UIItemBase mono = (UIItemBase)Target;
            if (mono == null)
                return;
            GameObject.Destroy(mono.gameObject);
        }
    }
}
