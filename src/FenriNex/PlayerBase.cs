/*
 * Drives a Spine skeleton on a character object. PlayAnim gets an animation name in one of two
 * ways: from an explicit name, or by randomly picking a DRPlayerAnim table row that matches the
 * asset name and animation type. It plays that animation on track 0 through PlayAnim_SetOrAdd, and
 * can also attach a completion callback and play a sound. lastestAttackId carries state between
 * attack calls. InitDataBase must run before ClearBuffObj so the BuffGroup child exists.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework.DataTable;
using UnityEngine;
using UnityGameFramework.Runtime;
using AnimationState = Spine.AnimationState;
using Random = UnityEngine.Random;

namespace FenriNex {
    public class PlayerBase : MonoBehaviour {
        public SkeletonAnimation anim { get; set; }
        public string AssetName { get; set; }

        public bool IsPlayer { get; set; }
        public bool IsMecha { get; set; }
        
        
        
        //=====状态=====
        public int HP { get; set; }
        public int HPMax { get; set; }
        public int stateNow { get; set; }
        public float sizeX { get; set; }
        public float sizeY { get; set; }

        public bool IsOnAire
        {
            get
            {
                // True only strictly between 0.1 above Globe.posY_Floor and 80% of
                // Globe.WorldHeight; e.g. with floor 0 and height 10, y=0.05 and y=8.5 both give
                // false.
                return transform.position.y > Globe.posY_Floor + 0.1 && transform.position.y <Globe.WorldHeight*0.8f;
            }
        }

        //buff挂载点
        public GameObject BuffGroup { get; set; }
        protected int lastestAttackId { get; set; }
        public float timeScale { get; set; } = 1;

        //=====初始化=====
        public virtual void Awake() {
            // anim is assigned only here, so PlayAnim_SetOrAdd needs Awake to have run on an
            // object carrying a SkeletonAnimation.
            anim = GetComponent<SkeletonAnimation>();
        }


        /// <summary>
        /// On the first call a BuffGroup child is created at the object's origin with unit scale;
        /// on later calls the existing group is reused and emptied rather than duplicated.
        /// </summary>
        public void InitDataBase() {
            timeScale = 1;
            if (BuffGroup == null) {
                BuffGroup = new GameObject("BuffGroup");
                BuffGroup.transform.SetParent(transform);
                BuffGroup.transform.localPosition = Vector3.zero;
                BuffGroup.transform.localScale = Vector3.one;
            }
            else {
                ClearBuffObj();
            }
        }

        public virtual void Update() { }
        public virtual void Unspawn() { }
        

        //播放动作
        public void PlayAnim(string animType, bool isByAdd = false, Action completeAction = null, string assignAnimName = null,
            bool isForbitWeapon = false) {
            TrackEntry trackEntry = null;
            int playSoundId = 0;
            // An explicit animation name skips the table lookup, and no sound plays in that case
            // because playSoundId stays 0.
            if (!string.IsNullOrEmpty(assignAnimName)) {
                trackEntry = PlayAnim_SetOrAdd(assignAnimName, isByAdd);
            }

            //自动抽取动作
            if (trackEntry == null) {
                string useAssetName = AssetName;
                //副本目前只有enemy1
                if (!IsPlayer) {
                    // Non-player characters always read rows filed under "enemy1", whatever their
                    // own AssetName is.
                    useAssetName = "enemy1";
                }
                //获取配置表动作列表
                IDataTable<DRPlayerAnim> dtAnim = GameEntry.DataTable.GetDataTable<DRPlayerAnim>();
                List<DRPlayerAnim> dTAnimList = new List<DRPlayerAnim>();
                if (IsPlayer && (animType == "idle" || animType == "atk" || animType == "inj")) {
                    dtAnim.GetDataRows(a => a.AssetName == useAssetName &&
                                            a.AnimType == animType
                        , dTAnimList);
                }
                else {
                    dtAnim.GetDataRows(a => a.AssetName == useAssetName &&
                                            a.AnimType == animType
                        , dTAnimList);
                }

                //随机抽取动作
                DRPlayerAnim dRPlayerAnim = dTAnimList.RandPlayerAnim();
                // With no matching row, "ani_idle3" is set looping and the method returns early,
                // so completeAction is never attached and no sound plays.
                if (dRPlayerAnim == null) {
                    UnityGameFramework.Runtime.Log.Warning($"找不到配置的动作{animType}");
                    PlayAnim_SetOrAdd("ani_idle3", isByAdd, true);
                    return;
                }

                if (animType == "atk") {
                    // Rerolls only for players with more than one matching row and a previous
                    // attack; with one row a different AnimNO could never be drawn.
                    if (IsPlayer && dTAnimList.Count > 1 && lastestAttackId > 0) {
                        //保证连续两次得到的攻击动作不同
                        while (lastestAttackId == dRPlayerAnim.AnimNO) {
                            dRPlayerAnim = dTAnimList.RandPlayerAnim();
                        }
                    }

                    // Remembered for the next "atk" call so the reroll above has something to
                    // compare against.
                    lastestAttackId = dRPlayerAnim.AnimNO;
                }

                //播放动画-兼容空表animNO=0
                bool isLoop = (animType == "idle" || animType == "run");
                // Only idle and run loop. For example, type "atk" with AnimNO 2 plays "ani_atk2"
                // once, while AnimNO 0 plays plain "ani_atk".
                string animName = "ani_" + animType + (dRPlayerAnim.AnimNO == 0 ? "" : dRPlayerAnim.AnimNO.ToString());
                trackEntry = PlayAnim_SetOrAdd(animName, isByAdd, isLoop);
                playSoundId = dRPlayerAnim.PlaySound;
            }

            if (completeAction != null) {
                // The handler is added to the returned TrackEntry, so it runs each time that entry
                // completes, which for a looping entry means every loop.
                trackEntry.Complete += entry => { completeAction.Invoke(); };
            }

            if (playSoundId > 0)
            {
                GameEntry.Sound.PlaySound(playSoundId);
            }
        }

        private TrackEntry PlayAnim_SetOrAdd(string animName, bool isByAdd, bool isLoop = false) {
            TrackEntry trackEntry;
            //单条轨道-连续播动画时使用
            if (!isByAdd) {
                // SetAnimation replaces what track 0 is playing at once; AddAnimation below queues
                // after the current entry with zero delay.
                trackEntry = anim.state.SetAnimation(0, animName, isLoop);
            }
            //显示等非角色动作使用
            else {
                trackEntry = anim.state.AddAnimation(0, animName, isLoop, 0);
            }

            return trackEntry;
        }
        
        
        public void ShowHeadItem(Transform nodeTransform, float keepTime, Action action_Complete) {
            // The node is parented to Player.Instance rather than to this object, placed
            // Globe.PlayerHeadSizeH above its origin.
            nodeTransform.transform.SetParent(Player.Instance.transform);
            nodeTransform.transform.localPosition = new Vector3(0, Globe.PlayerHeadSizeH);
            Utils.DelayAction_ByTweener(nodeTransform.transform, keepTime, () => {
                action_Complete.Invoke();
            });
        }
        
        
        public void ClearBuffObj() {
            // Removes the buff objects but keeps BuffGroup itself, which InitDataBase must already
            // have created.
            Utils.DestroyAllChildren(BuffGroup.transform, false);
        }
    }
}
