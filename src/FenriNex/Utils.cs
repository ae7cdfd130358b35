/*
 * Static helpers and extension methods shared across the game: exiting the app, MD5 hashing,
 * delayed calls through DOTween or coroutines, scene changes through the current procedure,
 * recursive child lookup and destruction, bounds checks, string-to-number conversions, shuffling
 * and weighted random picks. The conversions come in pairs: a list joined by IntList2String or
 * IntArr2String parses back with String2IntList or String2IntArr using the same separator.
 * SettingUtility depends on that round trip for its stored lists.
 */
using DG.Tweening;
using GameFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public static class Utils
    {
        public static void ExitApp()
        {
            UnityGameFramework.Runtime.GameEntry.Shutdown(ShutdownType.Quit);
        }
        public static string Md5(string str)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Hashes the UTF-8 bytes; each digest byte becomes two uppercase hex digits, and the
            // whole string is then lowercased, giving 32 lowercase hex characters.
            byte[] data = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < data.Length; i++)
            {
                strBuilder.Append(data[i].ToString("X2"));
            }
            return strBuilder.ToString().ToLower();
        }
        public static Tweener DelayAction_ByTweenerGlobe(float time, TweenCallback action)
        {
            int tweenPos = 0;
            // Tweens a throwaway int from 0 to 100 purely as a timer. The action runs on
            // completion, and killing the returned tweener cancels it.
            return DOTween.To(() => tweenPos, (x) => { tweenPos = x; }, 100, time).OnComplete(action);
        }

        public static Tweener DelayAction_ByTweener(this Transform objTransform, float time, TweenCallback action)
        {
            // A non-positive time runs the action at once and returns null, so callers must check
            // for null before using the tweener.
            if (time <= 0)
            {
                action?.Invoke();
                return null;
            }
            // A zero-offset blendable move acts as a timer tied to this transform and leaves its
            // position unchanged.
            return objTransform.DOBlendableLocalMoveBy(Vector3.zero, time).OnComplete(action);
        }

        /// <summary>
        /// 使用Coroution延时执行
        /// </summary>
        public static Coroutine DelayAction_ByCo(this MonoBehaviour target, Action action, float delayTime)
        {
            // Returns null without running the action when the object or a parent is inactive,
            // because coroutines cannot start on an inactive object.
            if (!target.gameObject.activeInHierarchy)
            {
                return null;
            }
            return target.StartCoroutine(DelayAction_ByCo2(action, delayTime));
        }
        private static IEnumerator DelayAction_ByCo2(Action action, float delayTime)
        {
            // With no delay, the action runs on the coroutine's first step, which happens inside
            // StartCoroutine before that call returns.
            if (delayTime > 0)
            {
                yield return new WaitForSeconds(delayTime);
            }
            action.Invoke();
        }
        public static void ChangeScene(SceneId sceneId)
        {
            // Casts the running procedure to ProcedureBase; if the current procedure is of another
            // type, the cast throws InvalidCastException.
            var currentProcedure = (ProcedureBase)GameEntry.Procedure.CurrentProcedure;
            currentProcedure.ChangeSceneProcedure(currentProcedure.m_ProcedureOwner, sceneId);
        }
        public static void ReloadScene()
        {
            ((ProcedureChangeScene)GameEntry.Procedure.CurrentProcedure).ReloadScene();
        }
        /// <summary>
        /// 弹出信息提示小工具
        /// </summary>
        public static void ShowMsg(string msg, float time = 1f)
        {
            GameEntry.UIObjectPool.SpawnShowMsg(msg, time);
        }
        /// <summary>
        /// 遍历子物体查找子物体
        /// </summary>

        public static Transform FindChild_ByLoop(this Transform trans, string childName)
        {
            // Find matches a direct child or a slash path first. Only when that fails does the
            // search go depth-first through each child in index order, so the first hit in that
            // order wins.
            Transform child = trans.Find(childName);                    //查找子物体
            if (child != null)
                return child;

            Transform go = null;
            for (int i = 0; i < trans.childCount; i++)
            {
                child = trans.GetChild(i);
                go = FindChild_ByLoop(child, childName);                //在子物体中查找,找到返回
                if (go != null)
                    return go;
            }
            return null;
        }

        /// <summary>
        /// 遍历子物体查找子物体
        /// </summary>
        public static T FindChild_ByLoop<T>(this Transform trans, string childName) where T : UnityEngine.Object
        {
            Transform child = trans.Find(childName);                    //查找子物体
            if (child != null)
                return child.GetComponent<T>();

            Transform go = null;
            for (int i = 0; i < trans.childCount; i++)
            {
                child = trans.GetChild(i);
                // Recursion uses the non-generic overload and then takes the component from the
                // found transform. A match without a T component gives null, the same as no match.
                go = FindChild_ByLoop(child, childName);                //在子物体中查找,找到返回
                if (go != null)
                    return go.GetComponent<T>();
            }
            return default;
        }
        /// <summary>
        /// 清空游戏物体所有孩子
        /// </summary>
        /// <param name="includeSelf">是否连自己都清除掉</param>
        public static void DestroyAllChildren(Transform trans, bool includeSelf = false)
        {
            // Passing true includes inactive objects, and the array holds trans itself plus every
            // descendant at all depths. Destroy takes effect at frame end, so destroying parents
            // before their children here raises no error.
            var array = trans.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < array.Length; i++)
            {
                if (!includeSelf && array[i] == trans)
                {
                    continue;
                }
                GameObject.Destroy(array[i].gameObject);
            }
        }

        public static bool IsCollide_ByBounds(Renderer render1, Renderer render2)
        {
            // Compares world-space axis-aligned bounding boxes, so rotated objects can report
            // overlap where their shapes do not touch.
            return render1.bounds.Intersects(render2.bounds);
        }
        public static bool IsCollide_ByBounds(GameObject go1, GameObject go2)
        {
            Renderer render1 = go1.GetComponent<Renderer>();
            Renderer render2 = go2.GetComponent<Renderer>();
            return IsCollide_ByBounds(render1, render2);
        }
        public static bool IsCollide_ByPosBounds(Vector3 pos1, GameObject go2)
        {
            return go2.GetComponent<Renderer>().bounds.Contains(pos1);
        }

        /// <summary>
        /// 字符串转整型数组
        /// </summary>
        public static int[] String2IntArr(string res, char split)
        {
            // Null or empty input gives null here, whereas String2IntList returns an empty list.
            // Any non-numeric part, including the empty part in 1,,2, makes Convert.ToInt32 throw.
            if (string.IsNullOrEmpty(res))
            {
                return null;
            }
            string[] strArr = res.Split(split);
            int[] arrInt = new int[strArr.Length];
            for (int i = 0; i < strArr.Length; i++)
            {
                arrInt[i] = Convert.ToInt32(strArr[i]);
            }
            return arrInt;
        }
        /// <summary>
        /// 字符串转成整形集合
        /// </summary>
        public static List<int> String2IntList(string res, char split)
        {
            List<int> lst = new List<int>();
            if (string.IsNullOrEmpty(res))
            {
                return lst;
            }
            string[] strArr = res.Split(split);
            for (int i = 0; i < strArr.Length; i++)
            {
                lst.Add(Convert.ToInt32(strArr[i]));
            }
            return lst;
        }
        public static List<float> String2FloatList(string res, char split)
        {
            List<float> lst = new List<float>();
            if (string.IsNullOrEmpty(res))
            {
                return lst;
            }
            string[] strArr = res.Split(split);
            for (int i = 0; i < strArr.Length; i++)
            {
                lst.Add(Convert.ToSingle(strArr[i]));
            }
            return lst;
        }
        public static string IntList2String(List<int> lst, char split)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (int i in lst)
            {
                // Every element is preceded by the separator, and the leading one is trimmed off.
                // For example, [3,5] becomes 3,5, and an empty list gives an empty string.
                strBuilder.Append(split).Append(i);
            }
            return strBuilder.ToString().TrimStart(split);
        }
        public static string IntArr2String(int[] lst, char split)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (int i in lst)
            {
                strBuilder.Append(split).Append(i);
            }
            return strBuilder.ToString().TrimStart(split);
        }

        public static int ToInt(this string source)
        {
            return Convert.ToInt32(source);
        }

        public static float ToFloat(this string source)
        {
            return Convert.ToSingle(source);
        }

        public static int ToVersionCode(this string source)
        {
            // Removes the dots and reads the remaining digits as one number, so 1.2.3 becomes 123.
            return Convert.ToInt32(source.Replace(".", ""));
        }

        public static int ToInt(this LitJson.JsonData source)
        {
            return source.ToString().ToInt();
        }

        public static List<T> RandomSortList<T>(List<T> ListT)
        {
            List<T> newList = new List<T>();
            foreach (T element in ListT)
            {
                // Int Random.Range excludes its upper bound, so Count + 1 lets each element land
                // anywhere from the front to the end of the new list. The input list is left
                // unchanged.
                newList.Insert(UnityEngine.Random.Range(0, newList.Count + 1), element);
            }
            return newList;
        }


        /// <summary>
        /// 清理所有子物体
        /// </summary>
        public static void ClearChild(Transform parent)
        {
            // The child count is read once. Because Destroy is deferred to frame end, child
            // indices stay valid while the loop runs.
            for (int i = parent.childCount, j = 0; j < i; j++)
            {
                GameObject.Destroy(parent.GetChild(j).gameObject);
            }
        }
        /// <summary>
        /// 获取随机索引
        /// </summary>
        /// <param name="oddsList">每一个元素的概率</param>
        /// <returns>随机选择的下标</returns>
        public static int GetRandomIndex(int[] oddsList)
        {
            int total = 0;
            foreach (var item in oddsList)
            {
                total += item;
            }
            // Draws r from 0 to total-1, then walks the weights, subtracting each until r falls
            // below one. Trace: weights {0,3,1} give total 4; r from 0 to 2 picks index 1, and r 3
            // drops to 0 after subtracting 3, picking index 2. Zero weights are skipped but still
            // advance the index, and an all-zero array returns 0.
            int r = UnityEngine.Random.Range(0, total);
            int index = 0;
            foreach (int item in oddsList)
            {
                if (item == 0)
                {
                    index++;
                    continue;
                }
                if (r < item)
                {
                    return index;
                }
                r -= item;
                index++;
            }
            return 0;
        }
        public static DRPlayerAnim RandPlayerAnim(this List<DRPlayerAnim> listPlayerAnim)
        {
            float total = 0;
            foreach (var item in listPlayerAnim)
            {
                total += item.UseGailv;
            }
            // Float Random.Range includes total, so a draw equal to total matches no item and null
            // is returned, as it is for an empty list. Zero-weight entries are never picked.
            float r = UnityEngine.Random.Range(0, total);
            foreach (var item in listPlayerAnim)
            {
                if (item.UseGailv != 0)
                {
                    if (r < item.UseGailv)
                    {
                        return item;
                    }
                    r -= item.UseGailv;
                }
            }
            return null;
        }
        public static DRAttackEffectAnim RandAttackEffectAnim(List<DRAttackEffectAnim> listAttackEffect, bool isPlayer)
        {
            float total = 0;
            foreach (var item in listAttackEffect)
            {
                total += isPlayer ? item.PlayerGailv : item.EmyGailv;
            }
            // Same weighted walk as RandPlayerAnim, reading PlayerGailv or EmyGailv according to
            // isPlayer, with null results in the same cases.
            float r = UnityEngine.Random.Range(0, total);
            foreach (var item in listAttackEffect)
            {
                int itemGailv = isPlayer ? item.PlayerGailv : item.EmyGailv;
                if (itemGailv != 0)
                {
                    if (r < itemGailv)
                    {
                        return item;
                    }
                    r -= itemGailv;
                }
            }
            return null;
        }
        public static string RandomNickName()
        {
            return "0";
        }
    }
}
