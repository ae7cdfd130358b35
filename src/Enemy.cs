/*
 * A pooled enemy that runs in a straight line toward where the player stood when it spawned.
 * GameController spawns it and calls InitData, which scales HP and coin reward by the round's
 * coefficients. Update moves it only in Gaming state and kills it once it drifts more than 10
 * units from the player. While a blade overlaps it, the enemy slows to 20% and loses hp every
 * physics step. On death it drops a coin and maybe a weapon, plays its die clip, leaves enemyList
 * and returns to the pool.
 */
using System.Collections.Generic;
using FenriNex;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Enemy : PlayerBase
{
    int hp;
    /// <summary>
    /// A direction, not a point; MoveTo normalizes it, so only its heading matters.
    /// </summary>
    Vector3 target;
    /// <summary>
    /// Stops movement and the distance check from calling StateToDie again after death.
    /// </summary>
    bool isDie;

    [SerializeField]
    private TextMesh hpText;
    [SerializeField]
    private SkeletonAnimation injure;

    [SerializeField]
    private SkeletonAnimation enemy;

    public float speed { get; set;}
    public DREnemy enemyCfg { get; set;}
    int coinNum;
    public override void Awake()
    {
        base.Awake();
        IsPlayer = false;
    }
    public void InitData(DREnemy dREnemy)
    {
        enemyCfg = dREnemy;
        isDie = false;
        // Example: HP 10 with HpCoefficient 0.25 gives 2.5, and the cast truncates it to 2.
        hp = (int)(dREnemy.HP* GameController.Instance.LevelRoundCfg.HpCoefficient);
        coinNum = (int)(dREnemy.KillCoin * GameController.Instance.LevelRoundCfg.CoinCoefficient);
        speed = dREnemy.RunSpeed;
        hpText.gameObject.SetActive(true);
        transform.Find("Shadow").gameObject.SetActive(true);
        // Places the enemy on a circle of radius 6 around the player at a random whole-degree
        // angle.
        int r= UnityEngine.Random.Range(0, 360);
        Vector3 center = Player.Instance.transform.position;
        // Example: r = 90 puts the enemy 6 units straight above the player.
        transform.position= new Vector3(center.x+ 6*Mathf.Cos(r*Mathf.Deg2Rad),center.y + 6 * Mathf.Sin(r * Mathf.Deg2Rad),0);
        target = Player.Instance.transform.position - transform.position;
        transform.eulerAngles = LookTargetAngle(transform, Player.Instance.transform.position);
        enemy.Initialize(true, false);
        PlayAnim("run");
        // StateToDie disabled this collider, so a reused pooled object needs it switched back on.
        GetComponent<PolygonCollider2D>().enabled = true;

    }
    public override void Update()
    {
        base.Update();
        if (GameController.Instance.stateNow != GameState.Gaming)
        {
            return;
        }
        hpText.text = hp.ToString();
        if (!isDie && GameController.Instance.stateNow == GameState.Gaming)
        {
            MoveTo(target);
        }
        // Leaving the 10-unit range counts as a death, so it also pays out a coin and may drop a
        // weapon.
        if (Vector3.Distance(transform.position, Player.Instance.transform.position) > 10&& !isDie)
        {
            StateToDie();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameController.Instance.stateNow != GameState.Gaming)
        {
            return;
        }
        if (collision.name == "wall")
        {

            // Touching a wall re-aims the enemy at the player's current position.
            target = Player.Instance.transform.position - transform.position;
            transform.eulerAngles = LookTargetAngle(transform, Player.Instance.transform.position);
        }
        if (collision.tag == "Player")
        {
            if (Player.Instance.isWuDi)
            {
                return;
            }
            GameController.Instance.stateNow = GameState.Stop;
            CameraFollow.Instance.transform.DOPause();
            Player.Instance.PlayAnim("die", false, () => {
                GameEntry.UI.OpenUIForm(UIFormId.GameLoseForm);
            });
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag=="Knife")
        {
            speed = enemyCfg.RunSpeed;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag== "Knife")
        {
           speed = enemyCfg.RunSpeed*0.2f;
            // Damage is taken on every physics step of overlap, as with BossJoint.
            hp -= Player.Instance.atk;
            if (hp <= 0)
            {
                StateToDie();
                return;
            }
            else
            {
                // Skipped while the enemy skeleton's current animation is "ani_inj1", so the hurt
                // clip is not restarted on every overlapping step.
                if (enemy.AnimationName!= "ani_inj1")
                {
                    PlayAnim("inj",false,()=> {
                        PlayAnim("run");
                    });
                }
            }
            int r = UnityEngine.Random.Range(1, 3);
            injure.state.SetAnimation(0, $"SE_injure{r}", false);
        }
    }

    private void MoveTo(Vector3 tar)
    {
        transform.position += tar.normalized * speed * Time.deltaTime;
    }



    /// <summary>
    /// The result is angle + 180 (or angle - 180 after wrapping), which points the local down axis
    /// at the target. Example: a target directly to the right gives atan2 0, angle -90, and a
    /// returned z of 90.
    /// </summary>
    public Vector3 LookTargetAngle(Transform playerTrans , Vector3 targetPos)
    {
        var offsetPosX = targetPos.x - playerTrans.transform.position.x;
        var offsetPosY = targetPos.y - playerTrans.transform.position.y;
        //用反正切求角度
        float angle = Mathf.Atan2(offsetPosY, offsetPosX) * 180.0f / Mathf.PI - 90;



        ////计算旋转到目标方向的角度
        float axis = playerTrans.eulerAngles.z;

        float angleoffset = angle - axis;
        if (angleoffset > 180)
        {
            angleoffset = angleoffset - 360;
        }

        return new Vector3(0, 0, playerTrans.eulerAngles.z + angleoffset + 180) ;
    }

    void StateToDie()
    {
        isDie = true;
        GetComponent<PolygonCollider2D>().enabled = false;
        transform.Find("hp").gameObject.SetActive(false);
        transform.Find("Shadow").gameObject.SetActive(false);
        GameEntry.Sound.PlaySound(2);
        CoinFall(transform.position);
        WeapenFall();
        // Runs on track 2 of this object's skeleton. Only on completion does the enemy leave
        // enemyList, so GameController's end check waits for the clip.
        GetComponent<SkeletonAnimation>().state.SetAnimation(2, "ani_die1", false).Complete += delegate
        {
            GameController.Instance.enemyList.Remove(GetComponent<Enemy>());
            Unspawn();
        };

    }
    void CoinFall(Vector3 fallPos)
    {
        GameObject coin = GameObject.Instantiate(GameController.Instance.Coin_Prefab);
        coin.transform.position = fallPos;
        coin.GetOrAddComponent<Coin>().InitData(coinNum);
    }
    void WeapenFall()
    {
        // No drop once the player holds more than 8 blades. Otherwise a value below 20 out of 0-99
        // gives a 20% chance.
        if (Player.Instance.weapenNum>8)
        {
            return;
        }
        if (Random.Range(0,100)<20)
        {
            GameObject fall= GameObject.Instantiate(GameController.Instance.FallWeapen_Prefab);
            fall.transform.position = transform.position;
        }
    }

    public override void Unspawn()
    {
        // Returns the object to the pool under the same key that GameController used to spawn it.
        GameEntry.MyObjectPool.Unspawn(enemyCfg.AssetName, gameObject);
    }
}
