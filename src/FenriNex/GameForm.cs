/*
 * Drives the in-level HUD. On open it registers itself as the shared Instance, zeroes the level's
 * coin count, shows the fighting level and puts GameController into the Init state. Update copies
 * coin into its label every frame. On resume while Player.Instance.isWuDi is set, it plays the
 * invincible animation and starts WuDi, which clears the flag after two seconds and switches to
 * the run animation. CloseBossContent returns the game to Gaming and hides the snakeBoss panel.
 */
using DG.Tweening;
using GameFramework.Event;
using UnityEngine;
using UnityEngine.UI;

namespace FenriNex
{
    public class GameForm : UGuiForm
    {
        [SerializeField]
        private Text coinNum;
        [SerializeField]
        private Text levelNum;

        [SerializeField]
        public Spine.Unity.SkeletonGraphic warning;
        [SerializeField]
        public Transform readyBoss;
        [SerializeField]
        public Transform gameComplete;

        //boss入侵界面
        [SerializeField]
        public Transform snakeBoss;
        public RectTransform coinTarget;


        public static GameForm Instance { get; private set; }

        /// <summary>
        /// Other code only has to change this value, because Update writes it to coinNum every
        /// frame; OnOpen resets it to 0 for each level.
        /// </summary>
        public int coin { get; set; }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            SetAutoLogPage(PageId.LevelGame);
            Instance = this;
            coin = 0;
            levelNum.text = SettingUtility.GetLevelFighting().ToString();

            StartGame();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (Player.Instance.isWuDi)
            {
                GameController.Instance.player.state.SetAnimation(4, "ani_invincible", true);
                // The coroutine is started by name, so this string has to match the WuDi method
                // exactly.
                StartCoroutine("WuDi");
            }
        }

        private void Update()
        {
            coinNum.text = coin.ToString();
        }

        //开始游戏
        public void StartGame()
        {
            GameController.Instance.stateNow = GameState.Init;
                        GetComponent<Button>().interactable=false;
        }

        //关闭boss出现的界面内容
        public void CloseBossContent()
        {
            GameController.Instance.stateNow = GameState.Gaming;
            snakeBoss.gameObject.SetActive(false);
        }

        private System.Collections.IEnumerator WuDi()
        {
            yield return new WaitForSeconds(2f);
            Player.Instance.isWuDi = false;
            GameController.Instance.player.Initialize(true);

            GameController.Instance.player.state.SetAnimation(5, "ani_run1", true);
        }
    }
}
