/*
 * Drives the weapon upgrade panel through a static Instance set in Awake. RefreshUI picks the
 * config for the saved weapon level, shows its cost, attack and level, greys the button when coins
 * fall short and loads sprites asynchronously. WeapenLevelUp charges the cost, raises the level,
 * plays a one-shot Spine animation and refreshes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using FenriNex;

public class WeapenLvUp : MonoBehaviour
{
    [SerializeField]
    private Text lvUpCost;

    [SerializeField]
    private Text sword;

    [SerializeField]
    private Text lv;

    [SerializeField]
    private Image[] knife;

    [SerializeField]
    private Image[] showKnife;

    [SerializeField]
    private Image mineKnife;

    [SerializeField]
    private Image button;

    [SerializeField]
    private SkeletonGraphic knifeLvUp;

    public DRWeapen WeaponCfg { get; private set; }

    public static WeapenLvUp Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void RefreshUI()
    {
        WeaponCfg = GameEntry.DataTable.GetWeaponCfg(SettingUtility.GetWeapenLevel());
        lvUpCost.text = WeaponCfg.LvUpCost.ToString();
        sword.text = WeaponCfg.Attack.ToString();
        lv.text = "lv:" + SettingUtility.GetWeapenLevel().ToString();
        if (SettingUtility.GetUserCoin() < WeaponCfg.LvUpCost)
        {
            button.color = Color.gray;
        }
        else
        {
            button.color = Color.white;
        }
            
        // mineKnife uses the display asset name, while every knife image uses the regular asset
        // name, both under the Weapon/ folder.
        ResourceUtility.SetImage_Async(mineKnife, AssetUtility.GetUISpriteAsset("Weapon/" + WeaponCfg.ShowWeaponAssetName));
        for (int i = 0; i < knife.Length; i++)
        {
            ResourceUtility.SetImage_Async(knife[i], AssetUtility.GetUISpriteAsset("Weapon/" + WeaponCfg.AssetName));
        }
        // Dims entries to half alpha in order until one's GameObject name matches the display
        // asset, which is shown fully opaque. The loop stops there and leaves later entries as
        // they were.
        for(int i = 0; i < showKnife.Length; i++)
        {
            showKnife[i].color = new Color(1, 1, 1, 0.5f);
            if(string.Equals(showKnife[i].name, WeaponCfg.ShowWeaponAssetName))
            {
                showKnife[i].color = new Color(1, 1, 1, 1);
                break;
            }
        }
    }


    public void WeapenLevelUp()
    {
        // The config is reloaded so the cost matches the saved level even if RefreshUI has not
        // run. Example: at level 3 costing 100 with 250 coins, the result is level 4 with 150
        // coins.
        WeaponCfg = GameEntry.DataTable.GetWeaponCfg(SettingUtility.GetWeapenLevel());
        var cost = WeaponCfg.LvUpCost;
        if (SettingUtility.GetUserCoin() < cost)
        {
            Utils.ShowMsg("金币不足", 1);
            return;
        }
        SettingUtility.SetWeapenLevel(SettingUtility.GetWeapenLevel() + 1);
        SettingUtility.SetUserCoin(SettingUtility.GetUserCoin() - cost);
        knifeLvUp.gameObject.SetActive(true);
        knifeLvUp.AnimationState.SetAnimation(0, "animation", false).Complete += delegate (TrackEntry entry)
        {
            knifeLvUp.gameObject.SetActive(false);
        };
        RefreshUI();
    }
}
