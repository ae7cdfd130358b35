/*
 * Runs the victory screen. On open it shows the fighting level and tweens the round's coin total
 * up from 0 over 0.3 s. After 4 s it slides getAd in to local x 0. GetCoin and GetCoinAD each add
 * that total to the saved coins once, close the form and load the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FenriNex;

public class GameWinForm : UGuiForm
{
    [SerializeField]
    private Text huode;
    [SerializeField]
    private Text coin;

    [SerializeField]
    private Text level;

    [SerializeField]
    private Transform getAd;

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        huode.text = "获得";
        level.text = SettingUtility.GetLevelFighting().ToString();
        getAd.DOLocalMoveX(0, 0.3f).SetDelay(4).SetEase(Ease.OutBack);
        AddCoinAnim(0, GameForm.Instance.coin);
    }

    public void GetCoin()
    {
        Close(true);
        SettingUtility.SetUserCoin(SettingUtility.GetUserCoin() + GameForm.Instance.coin);
        Utils.ChangeScene(SceneId.Menu);
    }

    public void GetCoinAD()
    {
        Close(true);
        SettingUtility.SetUserCoin(SettingUtility.GetUserCoin() + GameForm.Instance.coin);
        Utils.ChangeScene(SceneId.Menu);
    }

    public void AddCoinAnim(int startValue, int targetValue)
    {
        DOTween.Sequence().Append(DOTween.To(value =>
        {
            // Each tweened value is floored so the label only shows whole coins.
            var num = Mathf.FloorToInt(value);
            coin.text = num.ToString();
        }, startValue, targetValue, 0.3f));
    }
}
