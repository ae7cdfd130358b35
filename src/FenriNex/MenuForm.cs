/*
 * Runs the main menu. OnOpen loads the weapon and player configs for the saved levels, places two
 * rings of weapon icons around the player figure, starts the upgrade-icon bobbing, and fills the
 * badges and the level strip. OnUpdate refreshes the coin and stamina labels every frame and spins
 * the rings, turning each icon through LookTargetAngle. The handlers spend stamina to enter a
 * level and toggle the knife and player panels through one shared flag. OnClose kills the bobbing
 * sequences made in OnOpen.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.Event;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FenriNex
{
    public class MenuForm : UGuiForm
    {
        #region Filed
        /// <summary>
        /// Seven angles 60 degrees apart, one per ring slot; 0 and 360 land on the same spot.
        /// waiquan may hold at most seven entries, or angle[i] goes out of range.
        /// </summary>
        private int[] angle = {0,60,120,180,240,300,360};
        /// <summary>
        /// True while the knife or the player upgrade panel is open; both toggle methods read and
        /// flip it.
        /// </summary>
        bool isShow = false;
        /// <summary>
        /// The upgrade icons' bobbing, made on each open and ended on close.
        /// </summary>
        private Sequence knifeLvUpTween;
        private Sequence playerLvUpTween;
        public static MenuForm Instance { get; private set; }
        public DRWeapen WeaponCfg { get; private set; }
        public DRPlayer PlayerCfg { get; private set; }
        [SerializeField]
        private LevelMap levelMap;
        [SerializeField]
        private Transform[] levelNum;
        [SerializeField]
        private Transform player;
        [SerializeField]
        private Transform knifeLvUpIcon;
        [SerializeField]
        private Transform playerLvUpIcon;  
        [SerializeField]
        private Transform redPoint;
        [SerializeField]
        private Text coin;
        [SerializeField]
        public Text physical;
        [SerializeField]
        private Text physicCD;
        [SerializeField]
        private Transform[] waiquan;
        [SerializeField]
        private Transform[] zhongquan;
        [SerializeField]
        private Transform neiquan;
        [SerializeField]
        private Transform ReceivePhysical;
        [SerializeField]
        private Transform start;
        [SerializeField]
        private Transform bigMap;
        [SerializeField]
        private Spine.Unity.SkeletonGraphic costPhysic;
        [SerializeField]
        private Spine.Unity.SkeletonGraphic weapenCanUp;
        [SerializeField]
        private Spine.Unity.SkeletonGraphic playerCanUp;  
        #endregion

        private bool isFirstInstall = false;

        private void Awake()
        {
            Instance = this;
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            SetAutoLogPage(PageId.Menu);
            WeaponCfg = GameEntry.DataTable.GetWeaponCfg(SettingUtility.GetWeapenLevel());
            PlayerCfg = GameEntry.DataTable.GetPlayerCfg(SettingUtility.GetPlayerLevel_Learned(SettingUtility.GetEquipPlayer()), SettingUtility.GetEquipPlayer());
            player.GetComponent<Spine.Unity.SkeletonGraphic>().Initialize(true);
            start.GetComponent<Button>().interactable = true;
            // Each icon rises 20 units over one second and comes back down, looping without end
            // (-1), so the sequence keeps running until OnClose kills it.
            knifeLvUpTween = DOTween.Sequence().Append(knifeLvUpIcon.DOLocalMoveY(knifeLvUpIcon.localPosition.y + 20, 1f).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Yoyo);
            playerLvUpTween = DOTween.Sequence().Append(playerLvUpIcon.DOLocalMoveY(playerLvUpIcon.localPosition.y + 20, 1f).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Yoyo);

            // Puts the outer ring at radius 150 and the middle ring at radius 130 around the
            // player. For angle 60 the outer offset is (75, about 129.9). zhongquan must be at
            // least as long as waiquan.
            for (int i = 0; i < waiquan.Length; i++)
            {
                waiquan[i].localPosition = new Vector3(player.localPosition.x + 150 * Mathf.Cos(angle[i] * Mathf.PI / 180), player.localPosition.y + 150 * Mathf.Sin(angle[i] * Mathf.PI / 180), 0);
                zhongquan[i].localPosition = new Vector3(player.localPosition.x + 130 * Mathf.Cos(angle[i] * Mathf.PI / 180), player.localPosition.y + 130 * Mathf.Sin(angle[i] * Mathf.PI / 180), 0);
                ResourceUtility.SetImage_Async(waiquan[i].GetComponent<Image>(),AssetUtility.GetUISpriteAsset("Weapon/" + WeaponCfg.AssetName));
                ResourceUtility.SetImage_Async(zhongquan[i].GetComponent<Image>(),AssetUtility.GetUISpriteAsset("Weapon/" + WeaponCfg.AssetName));
            }
            // Seeds a player level entry when none has been learned yet; PlayerCfg was already
            // looked up above.
            if (SettingUtility.GetPlayerList_Learned().Count == 0)
            {
                SettingUtility.SetPlayerLevel(1, 1);
            }
            RefreshUI();
            SetLevelUI();
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            // The icons go back to where they started bobbing, so the next open starts there too.
            knifeLvUpTween.Rewind();
            knifeLvUpTween.Kill();
            playerLvUpTween.Rewind();
            playerLvUpTween.Kill();
            base.OnClose(isShutdown, userData);
        }

        private bool IsOneDay()
        {
            DateTime lastDay = DateTime.Parse(SettingUtility.GetSignLastDay());
            DateTime curDay = DateTime.Now;
            // Returns true only when the stored sign day is an earlier calendar date. The same
            // date, or a stored date later than now, gives false. Stored yesterday 23:59 with now
            // today 00:01 gives true.
            if (lastDay.Year == curDay.Year && lastDay.Month == curDay.Month && lastDay.Day == curDay.Day)
            {
                return false;
            }
            else
            {
                if (DateTime.Compare(lastDay, curDay) < 0 )
                {
                    return true;
                }
            }
            return false;
        }

        //刷新刀和角色的数量和等级
        public void RefreshUI()
            {
            // Turns on the first GetUserWeapenTurns children of player, so the turn count must not
            // exceed its child count. Child 2 is turned on whatever the count.
            for (int i = 0; i < SettingUtility.GetUserWeapenTurns(); i++)
            {
                player.GetChild(i).gameObject.SetActive(true);
            }
            player.GetChild(2).gameObject.SetActive(true);
            // A badge shows when saved coins cover LvUpCost from the config loaded in OnOpen; 500
            // coins against a cost of 500 shows it.
            if(SettingUtility.GetUserCoin() >= WeaponCfg.LvUpCost){
                weapenCanUp.gameObject.SetActive(true);
            }else{
                weapenCanUp.gameObject.SetActive(false);
            }
            if(SettingUtility.GetUserCoin() >= PlayerCfg.LvUpCost){
                playerCanUp.gameObject.SetActive(true);
            }else{
                playerCanUp.gameObject.SetActive(false);
            }
            if(IsOneDay()){
                redPoint.gameObject.SetActive(true);
            }else{
                redPoint.gameObject.SetActive(false);
            }
         
        }

        private void  SetLevelUI(){
            // A five-slot strip centred on the current level, highest at index 0. At level 2 the
            // slots read 4, 3, 2, 1, 0, and the checks below hide slot 4 but keep slot 3.
            levelNum[0].GetChild(0).GetComponent<Text>().text = (SettingUtility.GetLevelCurrent() + 2).ToString();
            levelNum[1].GetChild(0).GetComponent<Text>().text = (SettingUtility.GetLevelCurrent() + 1).ToString();
            levelNum[2].GetChild(0).GetComponent<Text>().text = SettingUtility.GetLevelCurrent().ToString();
            levelNum[3].GetChild(0).GetComponent<Text>().text = (SettingUtility.GetLevelCurrent() - 1).ToString();
            levelNum[4].GetChild(0).GetComponent<Text>().text = (SettingUtility.GetLevelCurrent() - 2).ToString();
        
            if(SettingUtility.GetLevelCurrent()-1 <=0){
                   
                levelNum[3].gameObject.SetActive(false);
            }else{
                levelNum[3].gameObject.SetActive(true);

            }
              if(SettingUtility.GetLevelCurrent()-2 <=0){
           
                levelNum[4].gameObject.SetActive(false);
            }else{
                levelNum[4].gameObject.SetActive(true);
            }
        

    

        }
        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            coin.text = SettingUtility.GetUserCoin().ToString();
            // Stamina is shown against a fixed cap of 60, and the TimeManager countdown is hidden
            // once the cap is reached.
            physical.text = SettingUtility.GetUserPhysical().ToString() + "/ 60";
            physicCD.text = TimeManager.Main.FormatTime(TimeManager.Main.addvimtime);
            if (SettingUtility.GetUserPhysical() >= 60)
            {
                physicCD.gameObject.SetActive(false);
            }
            else
            {
                physicCD.gameObject.SetActive(true);
            }
                // Each ring turns 5 degrees per frame, not per second, so its speed follows the
                // frame rate. zhongquan turns about +z, the opposite way to waiquan and neiquan.
                for (int i = 0; i < waiquan.Length; i++)
                {
                    waiquan[i].RotateAround(player.position,new Vector3(0,0,-1),5f);
                    waiquan[i].eulerAngles = LookTargetAngle(player, waiquan[i].position);

                    zhongquan[i].RotateAround(player.position, new Vector3(0,0,1), 5f);
                    zhongquan[i].eulerAngles = LookTargetAngle(player, zhongquan[i].position);
                }
                neiquan.RotateAround(player.position, new Vector3(0,0,-1), 5f);          
        }

        /// <summary>
        /// Returns a Z rotation that points a transform's up axis along the line from the player to
        /// targetPos. Atan2 gives the line's angle from +x, and the -90 turns that into an angle
        /// for the up axis. With the player unrotated and the target straight to its right, the
        /// result is (0,0,-90). Only results above 180 are wrapped.
        /// </summary>
        public Vector3 LookTargetAngle(Transform playerTrans, Vector3 targetPos)
        {

            float dx = targetPos.x - playerTrans.transform.position.x;
            float dy = targetPos.y - playerTrans.transform.position.y;
            float radian = Mathf.Atan2(dy, dx);
            float myAngle = radian * 180 / Mathf.PI - 90;
            float curAngle = playerTrans.eulerAngles.z;
            float angle = myAngle - curAngle;
            if (angle > 180)
                angle = angle - 360;
            return new Vector3(0, 0, playerTrans.eulerAngles.z + angle);
        }

        #region Event
        public void EnterGame(int level)
        {
            if(level == 0)
            {
                level = SettingUtility.GetLevelCurrent();
            }
            // Entering costs 4 stamina. With 3 left, curPhysical is -1, so the stamina panel opens
            // and nothing is spent. With exactly 4 it drops to 0 and the run starts.
            int curPhysical = SettingUtility.GetUserPhysical() - 4;
            if(curPhysical < 0)
            {
                ReceivePhysical.gameObject.SetActive(true);
                return;
            }
            // Turning off start stops a second tap from spending stamina while the animations
            // play; OnOpen turns it back on.
            start.GetComponent<Button>().interactable = false;
            SettingUtility.SetLevelFighting(level);
            for (int i = 0; i < player.childCount; i++)
            {
                player.GetChild(i).gameObject.SetActive(false);
            }
            SettingUtility.SetUserPhysical(curPhysical);

            costPhysic.gameObject.SetActive(true);
            // The cost effect plays once on track 1, then hides itself and refreshes the stamina
            // label.
            costPhysic.AnimationState.SetAnimation(1, "animation", false).Complete += entry => {
                costPhysic.gameObject.SetActive(false);
                physical.text = SettingUtility.GetUserPhysical().ToString()+ "/ 60";
            };
            // The scene change waits for the player's go animation on track 0, not for the cost
            // effect.
            player.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ani_go1", false).Complete += entry =>
             {
                 Utils.ChangeScene(SceneId.Game);
             };
        }
        public void ShowKnifeForm(GameObject gameObject)
        {
            // isShow is shared with ShowPlayerForm, so while either panel is open, the next call
            // to either method takes the closing branch.
            if (!isShow)
            {
                isShow = true;
                gameObject.SetActive(true);
                weapenCanUp.gameObject.SetActive(false);
                playerCanUp.gameObject.SetActive(false);
                WeapenLvUp.Instance.RefreshUI();
                // Making Knife the last sibling draws it above the form's other children; closing
                // puts it back at index 1. The moves are relative to the current positions, so
                // closing subtracts what opening added.
                this.transform.Find("Knife").SetAsLastSibling();
                this.transform.Find("Knife").DOMoveY(this.transform.Find("Knife").position.y + 50f, 0.2f);
                player.DOMoveY(player.position.y + 200f, 0.2f);
            }
            else
            {
                isShow = false;
                gameObject.SetActive(false);
                this.transform.Find("Knife").SetSiblingIndex(1);
                this.transform.Find("Knife").DOMoveY(this.transform.Find("Knife").position.y - 50f, 0.2f);
                player.DOMoveY(player.position.y - 200f, 0.2f);
            }
        }
        public void ShowPlayerForm(GameObject gameObject)
        {
            if (!isShow)
            {
                isShow = true;
                gameObject.SetActive(true);
                weapenCanUp.gameObject.SetActive(false);
                playerCanUp.gameObject.SetActive(false);
                PlayerLvUp.Instance.RefreshUI();
                this.transform.Find("PlayerLvUp").SetAsLastSibling();
                this.transform.Find("PlayerLvUp").DOMoveY(this.transform.Find("PlayerLvUp").position.y + 50f, 0.2f);
                // The player panel lifts the figure further (450) and hides children 0 and 1;
                // closing turns those two back on.
                player.DOMoveY(player.position.y + 450f, 0.2f);
                player.GetChild(0).gameObject.SetActive(false);
                player.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                isShow = false;
                gameObject.SetActive(false);
                this.transform.Find("PlayerLvUp").SetSiblingIndex(1);
                this.transform.Find("PlayerLvUp").DOMoveY(this.transform.Find("PlayerLvUp").position.y - 50f, 0.2f);
                player.DOMoveY(player.position.y - 450f, 0.2f);
                player.GetChild(0).gameObject.SetActive(true);
                player.GetChild(1).gameObject.SetActive(true);
            }
        }
        public void ShowBigMap()
        {

            // Opens the map by tweening its Y scale to 1 over 0.2 seconds, then has levelMap
            // refill its contents.
            bigMap.DOScaleY(1f, 0.2f).SetEase(Ease.Linear);
            levelMap.RefreshUI();
        }
        public void ShowSignPanel(GameObject gameObject)
        {
            gameObject.SetActive(true);
            Sign.Instance.RefreshUI();
        }

        public void ShowReceivePhysical(GameObject gameObject)
        {
            gameObject.SetActive(true);
        }

        public void ShowAD()
        {

        }
        #endregion
    }
}
