/*
 * Runs a level as a singleton state machine. State2Init loads the round config, shows the map,
 * parses the enemy id list, starts the camera path, queues EnemyNum spawns and switches to Gaming
 * after 0.1 s. In Gaming, Update spawns at most one enemy every 0.2 s while fewer than 10 are
 * listed; each load is asynchronous and is counted by emyLoadingCount. When nothing is queued,
 * loading or alive, a boss level moves to BossShow and spawns the boss once. Otherwise the level
 * ends with GameWin. OnDestroy returns every listed enemy to the pool.
 */
using System.Collections.Generic;
using FenriNex;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
/// <summary>
/// 游戏控制
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance { get; private set; }
    /// <summary>
    /// Holds both Enemy and Boss. An Enemy removes itself after its die clip, and BossJoint removes
    /// the Boss.
    /// </summary>
    public List<PlayerBase> enemyList = new List<PlayerBase>();
    private bool isBoss;
    /// <summary>
    /// 每一回合生成的敌人时间
    /// </summary>
    List<int> EmyBornTimeList = new List<int>();
    
    /// <summary>
    /// Seconds left before the next spawn attempt; it only counts down while the list is under 10.
    /// </summary>
    float curEmyBornTime;
    /// <summary>
    /// Spawns whose enemy is still loading and not yet in enemyList.
    /// </summary>
    int emyLoadingCount;

    /// <summary>
    /// 生成敌人CD
    /// </summary>
    float surival_EmyBornCd = 0.2f;
    public int enemyDieCount { get; set; }

    public GameObject Coin_Prefab;
    public GameObject FallWeapen_Prefab;
    [SerializeField]
    public SkeletonAnimation player;
    SkeletonAnimation door;
    [SerializeField]
    private Transform[] map;
    public GameState stateNow { get; set; }
    public DRBattleLevel LevelRoundCfg { get; private set; }
    int[] groupEmyIds;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The level ends only after every scheduled spawn has happened and loaded, and every enemy,
    /// including pending deaths, is gone.
    /// </summary>
    void Update()
    {
        if (stateNow != GameState.Gaming)
        {
            return;
        }
        BornEnemy_Update();
        // Example: with all 3 queued enemies spawned and loaded but one still in its die clip,
        // enemyList.Count is 1, so the level keeps running.
        if (EmyBornTimeList.Count == 0 && emyLoadingCount == 0 &&enemyList.Count == 0)
        {
            if (isBoss)
            {
                stateNow = GameState.BossShow;
                BornBoss();
                return;
            }
            stateNow = GameState.End;
            GameWin();
            // The saved current level advances only while it is below the fighting level plus one.
            // Example: current 3, fighting 3 gives 4; replaying level 2 with current 4 leaves it
            // at 4.
            if (SettingUtility.GetLevelCurrent() < SettingUtility.GetLevelFighting() + 1)
            {
                SettingUtility.SetLevelCurrent(SettingUtility.GetLevelCurrent() + 1);
            }
        }
    }
    public void State2Init()
    {

        LevelRoundCfg = DataTableExtension.GetBattleLevelCfg(GameEntry.DataTable, SettingUtility.GetLevelFighting(), 0);
        isBoss = LevelRoundCfg.IsBoss;
        // MapId is 1-based against the map array.
        map[LevelRoundCfg.MapId - 1].gameObject.SetActive(true);
        groupEmyIds = FenriNex.Utils.String2IntArr(LevelRoundCfg.EnemyBorn, ',');
        door = GameObject.Find("Door").GetComponent<SkeletonAnimation>();
        //入场
        for (int i = 0; i < GameObject.Find("CameraPath").transform.childCount; i++)
        {
            // Each CameraPath child's world position becomes a waypoint in child order.
            CameraFollow.Instance.m_Path.Add(GameObject.Find("CameraPath").transform.GetChild(i).position);
        }
        CameraFollow.Instance.Move();

        for (int x = 0; x < LevelRoundCfg.EnemyNum; x++)
        {
            // The values are unused; each spawn removes index 0, so only the count matters.
            EmyBornTimeList.Add(x);
        }
        Utils.DelayAction_ByCo(this, () =>
        {
            stateNow = GameState.Gaming;
        }, 0.1f);
        GameEntry.Sound.PlayMusic(LevelRoundCfg.Bgm);
        DataLog.Instance.StartLevel(FenriNex.SettingUtility.GetLevelFighting());
    }
    void BornEnemy_Update()
    {
        if (enemyList.Count >= 10)
        {
            return;
        }
        if (curEmyBornTime > 0)
        {
            curEmyBornTime -= Time.deltaTime;
            return;
        }
        // The cooldown is reset before the queue check, so with an empty queue the timer still
        // cycles harmlessly.
        curEmyBornTime = surival_EmyBornCd;

        if (EmyBornTimeList.Count > 0)
        {
            // Each id is picked with equal chance per slot, so an id listed twice in EnemyBorn is
            // twice as likely.
            int r= Random.Range(0, groupEmyIds.Length);
            EmyBornTimeList.RemoveAt(0);
            var enemyCfg = GameEntry.DataTable.GetEnemyCfg(groupEmyIds[r]);
            // Incremented before the async request so the end check in Update cannot pass between
            // the request and the load callback.
            emyLoadingCount++;
            GameEntry.MyObjectPool.Spawn_Async($"Enemy{groupEmyIds[r]}", AssetUtility.GetEntityAsset($"Enemy{groupEmyIds[r]}"), (obj, isFirst) =>
            {
                emyLoadingCount--;
                var enemy = obj.GetOrAddComponent<Enemy>();
                enemy.InitData(enemyCfg);
                enemyList.Add(enemy);
            });

        }
    }
    void BornBoss()
    {
        isBoss = false;
        GameForm.Instance.warning.gameObject.SetActive(true);
        GameForm.Instance.warning.AnimationState.SetAnimation(0, "animation", false).Complete += delegate
        {
            GameForm.Instance.warning.gameObject.SetActive(false);
            //生成
            GameEntry.MyObjectPool.Spawn_Async($"Boss{LevelRoundCfg.BossId}", AssetUtility.GetEntityAsset($"Boss{LevelRoundCfg.BossId}"), (bossobj, isFirst) =>
            {
                // The Boss component lives on the prefab's first child, while the parent is the
                // object that gets placed and later destroyed by BossJoint.
                var boss = bossobj.transform.GetChild(0).gameObject.GetOrAddComponent<Boss>();
                boss.transform.parent.position = new Vector3(0, 6, 0);
                boss.InitData();
                enemyList.Add(boss);
            });
        };
    }
    void GameWin()
    {
        DataLog.Instance.OverLevel(FenriNex.SettingUtility.GetLevelFighting(), true);
        // The order is: door pass clip, then the player moves to the screen point of gameComplete,
        // the player skeleton's children are hidden, the round's Angle clip plays, and finally the
        // win form opens.
        door.state.SetAnimation(0, "ani_pass1", false).Complete += delegate
        {
            Vector3 targetpos = Camera.main.ScreenToWorldPoint(GameForm.Instance.gameComplete.position);
            Player.Instance.transform.DOMove(new Vector3(targetpos.x,targetpos.y,0), .1f, false);
            for (int i = 0; i < player.transform.childCount; i++)
            {
                player.transform.GetChild(i).gameObject.SetActive(false);
            }
            player.state.SetAnimation(0, LevelRoundCfg.Angle, false).Complete += delegate
            {
                GameEntry.UI.OpenUIForm(UIFormId.GameWinForm);
            };
        };
    }
    private void UnspawnAll()
    {
        foreach (var item in enemyList)
        {
            item.Unspawn();
        }
    }
    private void OnDestroy()
    {
        UnspawnAll();
    }
}
