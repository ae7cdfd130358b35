/*
 * The player singleton, with three rings of orbiting blades. Start reads the weapon config for the
 * saved weapon level, takes its Attack as atk, and enables as many children as the saved weapon
 * turns before laying out the blades. Every frame the outer ring orbits clockwise, the middle ring
 * counterclockwise and the inner ring with it, even when play is stopped. In Gaming, dragging
 * moves the player by the pointer's world-space movement. When not dragging, the player is
 * parented to the camera so the camera path carries it. BossShow tweens the player toward the
 * readyBoss screen point.
 */
using FenriNex;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Player : PlayerBase
{
    [SerializeField]
    private Transform cameraPos;
    [SerializeField]
    private Transform[] waiquan;
    [SerializeField]
    private Transform[] zhongquan;
    [SerializeField]
    private Transform neiquan;
    /// <summary>
    /// It indexes waiquan and zhongquan directly, so it must not exceed their lengths; FallWeapen
    /// caps it at 9.
    /// </summary>
    public int weapenNum { get; set; }=6;
    public static Player Instance { get; private set; }

    [SerializeField]
    public SkeletonAnimation addWeapen;
    public int atk { get; set; }
    public DRWeapen WeaponCfg { get; private set; }
    public bool isWuDi{ get; set; }

    Vector3 lastMousePosition = Vector3.zero;
    public bool isMouseDown;


    public override void Awake()
    {
        base.Awake();
        IsPlayer = true;
        Instance = this;
        AssetName = "player";
    }
    void Start()
    {
        WeaponCfg = DataTableExtension.GetWeaponCfg(GameEntry.DataTable, SettingUtility.GetWeapenLevel());
        atk = WeaponCfg.Attack;
        for (int i = 0; i < SettingUtility.GetUserWeapenTurns(); i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        RefreshWeapen();
        PlayAnim("run");
    }
    public void RefreshWeapen()
    {
        int index = 0;
        // The step is integer division. Example: 7 blades give a step of 51, which yields 8 angles
        // (0 to 357), so the index guard drops the eighth.
        for (int i = 0; i < 360; i += 360 / weapenNum)
        {
            if (index <= weapenNum - 1)
            {
                // The outer ring sits at radius 1.7 and the middle ring at 1.5, both in local
                // space around the player.
                waiquan[index].localPosition = new Vector3(1.7f * Mathf.Cos(i * Mathf.Deg2Rad), 1.7f * Mathf.Sin(i * Mathf.Deg2Rad), 0);
                waiquan[index].gameObject.SetActive(true);
                zhongquan[index].localPosition = new Vector3(1.5f * Mathf.Cos(i * Mathf.Deg2Rad), 1.5f * Mathf.Sin(i * Mathf.Deg2Rad), 0);
                zhongquan[index].gameObject.SetActive(true);
                ResourceUtility.SetSprite_Async(waiquan[index].GetComponent< SpriteRenderer>(), AssetUtility.GetUISpriteAsset("Weapon/" + WeaponCfg.AssetName)); 
                ResourceUtility.SetSprite_Async(zhongquan[index].GetComponent<SpriteRenderer>(), AssetUtility.GetUISpriteAsset("Weapon/" + WeaponCfg.AssetName));
                index++;
            }
        }
    }
    public override void Update()
    {
        base.Update();
        for (int i = 0; i < weapenNum; i++)
        {
            // Turns 5 degrees per frame rather than per second, then faces the blade outward from
            // the player.
            waiquan[i].RotateAround(transform.position, new Vector3(0, 0, -1), 5);
            waiquan[i].eulerAngles = LookTargetAngle(transform, waiquan[i].position);
            zhongquan[i].RotateAround(transform.position, new Vector3(0, 0, 1), 5);
            zhongquan[i].eulerAngles = LookTargetAngle(transform, zhongquan[i].position);
        }
        neiquan.RotateAround(transform.position, new Vector3(0, 0, 1), 5);
        if (GameController.Instance.stateNow == GameState.Stop)
        {
            return;
        }
        if (GameController.Instance.stateNow== GameState.BossShow)
        {
            ReadyBoss();
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isMouseDown = true;

        }
        if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;
        }
        if (isMouseDown && GameController.Instance.stateNow == GameState.Gaming)
        {
            // A zero vector means there is no previous sample, so the first frame of a drag only
            // records the pointer.
            if (lastMousePosition != Vector3.zero)
            {
                // Example: the pointer moving from world (1,2) to (1.5,2) shifts the player 0.5 to
                // the right.
                Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                transform.position += v;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (!isMouseDown)
        {
            // Reparenting keeps the world position, so letting go leaves the player where it is
            // but then moving with the camera.
            transform.parent = CameraFollow.Instance.transform;
        }
        else
        {
            transform.parent = null;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    public Vector3 LookTargetAngle(Transform playerTrans, Vector3 targetPos)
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

        // Unlike Enemy's version there is no 180 offset, so local up points at the target.
        // Example: a target directly above gives angle 0.
        return new Vector3(0, 0, playerTrans.eulerAngles.z + angleoffset);
    }
    public void ReadyBoss()
    {
        Vector3 targetpos = Camera.main.ScreenToWorldPoint(GameForm.Instance.readyBoss.position);
        // Called every frame during BossShow, so a new one-second tween starts each frame toward
        // the same point.
        transform.DOMove(new Vector3(targetpos.x, targetpos.y, 0), 1, false);

    }
}
