/*
 * Runs a seven-day sign-in panel from two saved values: how many days are claimed and the text of
 * the last claim time. RefreshUI marks claimed cards and enables the next card's button only when
 * IsOneDay allows. OnSignClick grants that day's rewards, saves the new count and time, then
 * refreshes this panel and the menu.
 */
using System;
using DG.Tweening;
using UnityEngine;
using FenriNex;

public class Sign : MonoBehaviour
{
    [SerializeField] private Transform[] signCard;

    public DRSign signCfg { get; private set; }

    [SerializeField] private Transform showPlayer;

    private int signNum;

    public static Sign Instance { get; private set; }

    private DateTime today; //现在时间
    private DateTime lastDay; //上次记录的时间

    void Awake()
    {
        Instance = this;
    }

    public void RefreshUI()
    {
        today = System.DateTime.Now;
        lastDay = System.DateTime.Parse(SettingUtility.GetSignLastDay());

        signNum = SettingUtility.GetSignIndex();
        for (int i = 0; i < signNum; i++)
        {
            signCard[i].transform.Find("get").gameObject.SetActive(true);
            signCard[i].transform.Find("Button").gameObject.SetActive(false);
            signCard[i].transform.Find("light").gameObject.SetActive(false);
        }

        // After seven claims there is no next card to offer, so indexing into signCard stops here.
        if (signNum >= 7)
        {
            return;
        }

        if (IsOneDay())
        {
            Debug.Log("可以领取！");
            signCard[signNum].transform.Find("Button").gameObject.SetActive(true);
            signCard[signNum].transform.Find("light").gameObject.SetActive(true);
        }
    }


    public void OnSignClick()
    {
        SettingUtility.SetUserCoin(SettingUtility.GetUserCoin() + GameEntry.DataTable.GetSignCfg(signNum + 1).Coin);
        SettingUtility.SetUserPhysical(SettingUtility.GetUserPhysical() + GameEntry.DataTable.GetSignCfg(signNum + 1).Spirit);
        // Weapon turns are set to the config value, while coins and stamina are added to.
        SettingUtility.SetUserWeapenTurns(GameEntry.DataTable.GetSignCfg(signNum + 1).Special);
        signNum += 1;
        lastDay = today;
        SettingUtility.SetSignIndex(signNum);
        SettingUtility.SetSignLastDay(today.ToString());
        RefreshUI();
        MenuForm.Instance.RefreshUI();
    }

    public bool IsOneDay()
    {
        // Compares calendar dates, not 24-hour spans: a claim at 23:00 allows another at 00:10 the
        // next day. A last time later than now, as after a clock change, also returns false.
        if (lastDay.Year == today.Year && lastDay.Month == today.Month && lastDay.Day == today.Day)
        {
            return false;
        }

        if (System.DateTime.Compare(lastDay, today) < 0)
        {
            return true;
        }
        return false;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
