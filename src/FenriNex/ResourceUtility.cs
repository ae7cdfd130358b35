/*
 * Loads sprites through one shared callbacks object. Each call passes a closure as userData; the
 * success callback casts it back and hands it the loaded sprite. The closure assigns the sprite
 * only if the target component still exists. A failed load only logs a warning and leaves the
 * current sprite in place.
 */
using System;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Sprites loaded through the resource component and set when they arrive, unless the target
    /// is gone by then.
    /// </summary>
    public static class ResourceUtility
    {
        /// <summary>
        /// One callbacks instance serves every load; the per-call target travels in userData.
        /// </summary>
        private static readonly LoadAssetCallbacks s_LoadSpriteCallbacks = new LoadAssetCallbacks(OnLoadSpriteSuccess, OnLoadSpriteFailure);

        public static void SetImage_Async(Image image, string assetPath)
        {
            GameEntry.Resource.LoadAsset(assetPath, s_LoadSpriteCallbacks, (Action<Sprite>)(sprite =>
            {
                // Unity's overloaded null check is also true for a component destroyed during the
                // load.
                if (image != null)
                {
                    image.sprite = sprite;
                }
            }));
        }

        public static void SetSprite_Async(SpriteRenderer spriteRenderer, string assetPath)
        {
            GameEntry.Resource.LoadAsset(assetPath, s_LoadSpriteCallbacks, (Action<Sprite>)(sprite =>
            {
                if (spriteRenderer != null)
                {
                    spriteRenderer.sprite = sprite;
                }
            }));
        }

        /// <summary>
        /// The cast throws InvalidCastException if the asset at that path is not a Sprite.
        /// </summary>
        private static void OnLoadSpriteSuccess(string assetName, object asset, float duration, object userData)
        {
            ((Action<Sprite>)userData)((Sprite)asset);
        }

        private static void OnLoadSpriteFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            Log.Warning("Can not load sprite '{0}', error message '{1}'.", assetName, errorMessage);
        }
    }
}
