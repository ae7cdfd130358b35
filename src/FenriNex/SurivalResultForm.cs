/*
 * Result screen that reads "score,stars" from userData and offers a return to the menu or a
 * replay.
 */
using UnityEngine;
using UnityEngine.UI;
namespace FenriNex
{
    public class SurivalResultForm:UGuiForm
    {
        [SerializeField]
        private Text labScore;
        [SerializeField]
        private Text labStarNum;
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            SetAutoLogPage(PageId.GameResult);
            // userData must hold at least two comma-separated integers; "120,3" shows 120 and
            // "×3".
            int[] scoreList = Utils.String2IntArr(userData.ToString(), ',');
            int score = scoreList[0];
            int starNum = scoreList[1];

            labScore.text = score.ToString();
            labStarNum.text = string.Format("×{0}", starNum);
        }

        public void Back()
        {
            // The form closes before the scene change in both handlers.
            Close(true);
            Utils.ChangeScene(SceneId.Menu); 
        }

        public void FightAg()
        {
            Close(true);
            Utils.ChangeScene(SceneId.Game);
        }
    }
}
