/*
 * Runs the defeat screen. Opening it shows the countdown widgets, starts a three-second countdown
 * and animates the round's coin total. Reborn plays a rewarded ad and, on success, resumes the run
 * and closes the form. GetCoin banks the coins and returns to the menu. An uninterrupted countdown
 * hides the widgets, logs the level as failed and shows the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FenriNex;

public class GameLoseForm : UGuiForm
{
    [SerializeField]
    private Image yuan;
    [SerializeField]
    private Text countDown;

    [SerializeField]
    private GameObject gameOver;

    [SerializeField]
    private Text level;

    [SerializeField]
    private Text coin;

    protected override void OnOpen(object userData)
    {
        // Visibility is reset on each open because CountDown hides children 0 and 1 when it
        // finishes.
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(false);
        base.OnOpen(userData);
        StartCoroutine("CountDown");
        AddCoinAnim(0, GameForm.Instance.coin);
    }

    public void Reborn()
    {
        new AdRewardVideo().LoadAndPlay(Globe.UserId, "reward1", delegate (bool isSuccess)
        {
            // Only a completed ad revives; otherwise the countdown goes on.
            if (!isSuccess)
            {
                return;
            }
            Player.Instance.isWuDi = true;
            GameController.Instance.stateNow = GameState.Gaming;
            CameraFollow.Instance.transform.DOPlay();
            Close(true);
            Player.Instance.PlayAnim("run", false);
        });

    }

    IEnumerator CountDown()
    {
        // Ticks every 0.1 s for about three seconds. The label shows whole seconds left: 3 at
        // first, then 2 after the first tick. The ring fill drops from 1 toward 0, e.g. 2.9 / 3 ≈
        // 0.97.
        float time = 3;
        while (time > 0)
        {
            countDown.text = ((int)time).ToString();
            yield return new WaitForSeconds(0.1f);
            time -= 0.1f;
            yuan.fillAmount = time / 3.0f;
        }
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        DataLog.Instance.OverLevel(SettingUtility.GetLevelFighting(), false);
        gameOver.gameObject.SetActive(true);
    }

    public void AddCoinAnim(int startValue, int targetValue)
    {
        DOTween.Sequence().Append(DOTween.To(value =>
        {
            var num = Mathf.FloorToInt(value);
            coin.text = num.ToString();
        }, startValue, targetValue, 0.3f));
    }

    public void GetCoin()
    {
        Close(true);
        SettingUtility.SetUserCoin(SettingUtility.GetUserCoin() + GameForm.Instance.coin);
        Utils.ChangeScene(SceneId.Menu);
    }
}
