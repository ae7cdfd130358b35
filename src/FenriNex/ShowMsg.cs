/*
 * A pooled toast message that fills its parent, shows msg at font size 100, and slides its bg up
 * by 5% of the screen height over one second. It then waits time seconds, fades out over 0.3
 * seconds and returns itself to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace FenriNex
{
    public class ShowMsg : UIItemBase
    {
        private RectTransform m_bg;

        public void Init(string msg, float time)
        {
            gameObject.SetActive(true);
            // A reused item may still be faded to 0, so alpha is reset before it shows again.
            gameObject.GetComponent<CanvasGroup>().alpha = 1f;
            RectTransform root = this.GetComponent<RectTransform>();
            root.position = Vector3.zero;
            root.anchorMin = Vector2.zero;
            root.anchorMax = Vector2.one;
            root.anchoredPosition = Vector2.zero;
            root.sizeDelta = Vector2.zero;

            float startY = Screen.height * 0f;
            // On a 1080-pixel-high screen the bg slides from 0 up to 54.
            float endY = Screen.height * 0.05f;

            m_bg = Utils.FindChild_ByLoop<RectTransform>(root, "bg");
            // Stops any slide left over from a previous use, so the new one starts from startY.
            m_bg.DOKill();
            m_bg.localPosition = new Vector3(0, startY, 0);

            Text label = gameObject.GetComponentInChildren<Text>();
            label.fontSize = 100;
            label.text = msg;
            m_bg.DOLocalMoveY(endY, 1f).OnComplete(() =>
            {
                gameObject.GetComponent<CanvasGroup>().DOFade(0f, 0.3f).SetDelay(time).OnComplete(() =>
                {
                    GameEntry.UIObjectPool.UnspawnShowMsg(this);
                });
            });
        }

    }
}
