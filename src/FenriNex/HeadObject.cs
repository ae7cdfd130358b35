/*
 * Pool wrapper for a UI item. Create takes an instance from ReferencePool and binds the target.
 * Release destroys the target's GameObject, and Target must be a UIItemBase or the cast throws.
 */
using GameFramework.ObjectPool;
using UnityEngine;

namespace FenriNex
{
    public class HeadObject : ObjectBase
    {
        public static HeadObject Create(object target)
        {
            HeadObject headObject = GameFramework.ReferencePool.Acquire<HeadObject>();
            headObject.Initialize(target);
            return headObject;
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
