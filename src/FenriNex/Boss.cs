/*
 * Drives a segmented snake boss: after InitData it follows a tweened entry path, then chases a
 * queue of player positions while its body segments trail behind it. InitData marks the active
 * body, loads the waypoints and starts the entry tween. Each reached waypoint calls MoveOver, and
 * when the tween completes, GetPlayerPos starts appending the player position every 0.2 s. Update
 * consumes that queue through MoveTo and turns the head, and Move pulls each segment toward the
 * one ahead of it. The state shared across these steps is the targetPos queue, written by the
 * coroutine and read by Update, and pathIndex, advanced by MoveOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using GameFramework.ObjectPool;
namespace FenriNex
{
    public class Boss : PlayerBase
    {
        /// <summary>
        /// Suffix of the scene object "body{n}" that InitData and ChangeBodyTarget look up; the
        /// default 6 finds "body6".
        /// </summary>
        public int bodyindex { set; get; } = 6;

        private Vector3 target;
        [SerializeField]
        private Transform[] childs;
        private int pathIndex = 0;
        /// <summary>
        /// FIFO of points the head chases: GetPlayerPos appends, and MoveTo removes the front once
        /// it is within 0.15 of it.
        /// </summary>
        private List<Vector3> targetPos = new List<Vector3>();

        /// <summary>
        /// Waypoints for the entry tween, filled in child order from the children of
        /// "SnakeBossPath".
        /// </summary>
        private Vector3[] m_Path = new Vector3[3];

        public void InitData()
        {
            target = Player.Instance.transform.position;
            pathIndex = 0;
            targetPos.Add(Player.Instance.transform.position);
            // GameObject.Find matches only active objects, so the body named by bodyindex must be
            // active when this runs.
            GameObject go = GameObject.Find(string.Format("body{0}", bodyindex));
            go.tag = "boss";
            go.transform.GetChild(0).gameObject.SetActive(true);
            go.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "ani_run1", true);
            Transform pathTrans = GameObject.Find("SnakeBossPath").transform;
            for(int i = 0;i<pathTrans.childCount;i++)
            {
                m_Path[i] = pathTrans.GetChild(i).transform.position;
            }
            // The tween starts last so that m_Path is already filled when DOPath reads it.
            BossComeOut();
        }

        public override void Update()
        {   
            if (GameController.Instance.stateNow == GameState.Stop)
                return;
            if (GameController.Instance.stateNow == GameState.BossShow)
            {
                // During BossShow the tween moves the head, so only the segments are pulled along
                // and the queue is left alone.
                Move();
                return;
            }
            // The queue is empty from reaching its last point until the next sample; the head
            // then waits where it is.
            if (targetPos.Count > 0)
            {
                MoveTo();
            }
            if (targetPos.Count > 0)
            {
                transform.eulerAngles = LookTargetAngle(transform, targetPos[0]);
            }
            Move();
        }

        private void Move()
        {
            // Runs tail-first, so each segment chases the position its leader had before this
            // frame's update. A segment more than 0.5 away closes deltaTime*2 of the gap; at 60
            // fps that is about 3.3% per frame, and it stops once the gap is 0.5 or less.
            for (int i = childs.Length - 2; i >= 0; i--)
            {
                if (Vector3.Distance(childs[i + 1].position, childs[i].position) > 0.5f)
                {
                    childs[i + 1].position = Vector3.Lerp(childs[i + 1].position, childs[i].position, Time.deltaTime * 2);
                    childs[i + 1].eulerAngles = LookTargetAngle(childs[i + 1].transform, childs[i].position);
                }
            }

            // The first segment trails the head itself, using the same 0.5 gap rule.
            if(Vector3.Distance(childs[0].position,transform.position)>0.5f)
            {
                childs[0].position = Vector3.Lerp(childs[0].position, transform.position, Time.deltaTime * 2);
                childs[0].eulerAngles = LookTargetAngle(childs[0].transform, transform.position);
            }
        }

        private void MoveTo()
        {
            Vector3 dir = targetPos[0] - transform.position;
            // Steps at 2 units per second, which is about 0.033 per frame at 60 fps and small
            // against the 0.15 arrival radius below.
            transform.position += dir.normalized * 2f * Time.deltaTime;

            if (Vector3.Distance(targetPos[0], transform.position) < 0.15f)
            {
                targetPos.RemoveAt(0);
            }
        }

        public Vector3 LookTargetAngle(Transform playerTrans, Vector3 targetPos)
        {
            float offsetPosX = targetPos.x - playerTrans.transform.position.x;
            // Converting to degrees and subtracting 90 makes a target straight above (dx 0, dy >
            // 0) read as 0. A target straight to the right gives -90.
            float angle = Mathf.Atan2(targetPos.y - playerTrans.transform.position.y, offsetPosX) * 180 / Mathf.PI - 90;
            float targetZ = playerTrans.eulerAngles.z;
            float dis_angle = angle - targetZ;
            if (dis_angle > 180)
                dis_angle -= 360;
            // The aim is angle + 180, and each call eases only deltaTime*4 of the remaining turn,
            // so callers repeat it every frame. For example, with current z 0 and a target to the
            // right (angle -90), it eases toward 90.
            return new Vector3(0, 0, Mathf.LerpAngle(playerTrans.eulerAngles.z, playerTrans.eulerAngles.z + (dis_angle) + 180, Time.deltaTime * 4));
        }

        /// <summary>
        /// Marks whichever body bodyindex currently names as the boss, using the same tag, child
        /// activation and looping run animation as InitData.
        /// </summary>
        public void ChangeBodyTarget()
        {
           
            GameObject go = GameObject.Find(string.Format("body{0}", bodyindex));
            go.tag = "boss";
            go.transform.GetChild(0).gameObject.SetActive(true);
            go.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "ani_run1", true);

        }

        public void MoveOver(Vector3[] path)
        {
            // pathIndex is shared state and advances once per call, up to the last waypoint, so
            // MoveOver must run exactly once for each waypoint reached.
            pathIndex = Mathf.Min(pathIndex + 1, path.Length - 1);
            // A single LookTargetAngle call turns only a deltaTime fraction of the way toward the
            // new waypoint.
            transform.eulerAngles = LookTargetAngle(transform, path[pathIndex]);
        }

        private void BossComeOut()
        {
            // Five-second linear CatmullRom tween through m_Path at path resolution 10.
            // OnWaypointChange fires as each waypoint is passed and feeds MoveOver.
            transform.DOPath(m_Path, 5, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnWaypointChange((p) =>
            {
                MoveOver(m_Path);
            })
            .OnComplete(() =>
            {
                GameForm.Instance.snakeBoss.gameObject.SetActive(true);
                // The coroutine is started by its name string, so renaming GetPlayerPos without
                // updating this text fails only at run time.
                StartCoroutine("GetPlayerPos");
            });
        }

        IEnumerator GetPlayerPos()
        {
            while (true)
            {
                // The loop has no exit of its own; it ends only when the coroutine is stopped or
                // the object is disabled or destroyed. At 2 units/s the head covers at most 0.4
                // units between samples.
                yield return new WaitForSeconds(0.2f);
                targetPos.Add(Player.Instance.transform.position);
            }
        }

        public override void Unspawn()
        {
            // Returns the parent object, not this one, to the "Boss" pool, so this component lives
            // on a child of the pooled root.
            GameEntry.MyObjectPool.Unspawn("Boss", transform.parent.gameObject);
        }
    }
}
