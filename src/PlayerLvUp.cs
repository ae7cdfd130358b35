/*
 * Drives the character upgrade panel through a static Instance set in Awake. RefreshUI loads the
 * config for the equipped character at its learned level, updates the roster and cost labels, and
 * greys the button when coins fall short. LvUp spends that cost, raises the level, plays a
 * one-shot Spine animation and refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using FenriNex;

public class PlayerLvUp : MonoBehaviour
{
    [SerializeField]
    private Transform[] playerShow;

    [SerializeField]
    private Text cost;

    [SerializeField]
    private Text sword;

    [SerializeField]
    private Image button;

    [SerializeField]
    private SkeletonGraphic playerLvUp;
    public DRPlayer PlayerCfg { get; private set; }

    public static PlayerLvUp Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void RefreshUI()
    {
        PlayerCfg = GameEntry.DataTable.GetPlayerCfg(SettingUtility.GetPlayerLevel_Learned(SettingUtility.GetEquipPlayer()), SettingUtility.GetEquipPlayer());
        // Slot i stands for character id i + 1, so the size of the learned list decides how many
        // leading slots are unlocked.
        for(int i = 0; i < SettingUtility.GetPlayerList_Learned().Count; i++)
        {
            playerShow[i].GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            playerShow[i].GetChild(0).gameObject.SetActive(false);
            playerShow[i].GetChild(2).gameObject.SetActive(true);
            playerShow[i].GetChild(2).GetComponent<Text>().text = "Lv:" + SettingUtility.GetPlayerLevel_Learned(i + 1);
        }
        playerShow[SettingUtility.GetEquipPlayer() - 1].GetChild(0).gameObject.SetActive(true);
        cost.text = PlayerCfg.LvUpCost.ToString();
        sword.text = PlayerCfg.Attack.ToString();
        if (SettingUtility.GetUserCoin() < PlayerCfg.LvUpCost)
        {
            button.color = Color.gray;
        }
        else
        {
            button.color = Color.white;
        }
            
    }

    public void LvUp()
    {
        // Relies on PlayerCfg set by an earlier RefreshUI. Its cost is the current level's, and it
        // is charged before the level rises.
        if (SettingUtility.GetUserCoin() < PlayerCfg.LvUpCost)
        {
            Utils.ShowMsg("金币不足", 1);
            return;
        }
        var id = SettingUtility.GetEquipPlayer();
        SettingUtility.SetPlayerLevel(id, SettingUtility.GetPlayerLevel_Learned(id) + 1);
        SettingUtility.SetUserCoin(SettingUtility.GetUserCoin() - PlayerCfg.LvUpCost);
        playerLvUp.gameObject.SetActive(true);
        // The animation object hides itself once its single pass completes.
        playerLvUp.AnimationState.SetAnimation(0, "animation", false).Complete += delegate (TrackEntry entry)
       {
           playerLvUp.gameObject.SetActive(false);
       };
        RefreshUI();
    }
}
