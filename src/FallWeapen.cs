using DG.Tweening;
using UnityEngine;

public class FallWeapen : MonoBehaviour
{
    Vector3 target;
    private bool isXiFu = true;

    public void Init()
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag== "Knife" && isXiFu)
        {
            // Pickup flies to the player, plays the add animation, then adds one blade capped at
            // 9. Only the first blade's touch picks it up.
            isXiFu = false;
            transform.DOMove(Player.Instance.transform.position, 0.5f, false).SetEase(Ease.Linear).OnComplete(()=> {
                Player.Instance.addWeapen.gameObject.SetActive(true);
                Player.Instance.addWeapen.state.SetAnimation(0,"animation",false).Complete+= delegate
                {
                    Player.Instance.addWeapen.gameObject.SetActive(false);
                    Player.Instance.weapenNum++;
                    if (Player.Instance.weapenNum>9)
                    {
                        Player.Instance.weapenNum = 9;
                    }
                    Player.Instance.RefreshWeapen();
                    GameObject.Destroy(gameObject);
                };
            });
        }
    }
}
