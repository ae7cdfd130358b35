/*
 * A boss body segment that ends the run when the player touches it and loses health while a blade
 * overlaps it. Player contact is ignored while Player.Instance.isWuDi is set; otherwise play
 * stops, the camera tween pauses and the lose form opens after the player's die animation. When hp
 * reaches zero the segment hides itself, plays its die clip, then lowers Boss.bodyindex. Either
 * the whole boss is destroyed and removed from GameController.enemyList, or Boss.ChangeBodyTarget
 * is called.
 */
using FenriNex;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class BossJoint : MonoBehaviour
{
    /// <summary>
    /// Shown every frame by Update; it may go below zero because damage is subtracted before the
    /// check.
    /// </summary>
    public int hp=0;
    [SerializeField]
    private Boss Boss;
    [SerializeField]
    private TextMesh hpText;
    private void Update()
    {
        hpText.text = hp.ToString();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag== "Player")
        {
            if (Player.Instance.isWuDi)
            {
                return;
            }
            GameController.Instance.stateNow = GameState.Stop;
            CameraFollow.Instance.transform.DOPause();
            Player.Instance.PlayAnim("die",false,()=> {
                GameEntry.UI.OpenUIForm(UIFormId.GameLoseForm);
            });
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        // Only a joint whose own tag is "boss" takes blade damage, so untagged segments are immune
        // while touched.
        if (collision.tag=="Knife"&&tag== "boss")
        {
            // Damage is applied on every physics step of overlap, so total damage grows with how
            // long a blade stays inside.
            hp -= Player.Instance.atk;

            // The integer overload excludes the maximum, so r is 1 or 2.
            int r= Random.Range(1, 3);
            transform.Find("injure").GetComponent<SkeletonAnimation>().state.SetAnimation(0,$"SE_injure{r}", false);
            GameEntry.Sound.PlaySound(1);
            if (hp<=0)
            {
                hpText.gameObject.SetActive(false);
                // Turning off the collider stops further stay callbacks, so the death branch runs
                // once per segment.
                GetComponent<PolygonCollider2D>().enabled = false;
                GetComponent<MeshRenderer>().enabled = false;
                transform.Find("die").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "ani_die1",false).Complete += delegate
                {
                    gameObject.SetActive(false);
                   Boss.bodyindex--;
                    if (Boss.bodyindex<1)
                    {
                        GameObject.Destroy(transform.parent.gameObject);
                        GameController.Instance.enemyList.Remove(Boss);
                    }
                    else
                    {
                        Boss.ChangeBodyTarget();
                    }
                };
                return;
            }
        }
    }

}
