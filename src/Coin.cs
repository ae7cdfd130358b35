/*
 * A dropped coin that slides sideways, then flies to the on-screen coin counter and adds its value
 * there before destroying itself. Enemy.CoinFall sets the value with InitData right after
 * instantiation, before Start builds the tweens.
 */
using FenriNex;
using DG.Tweening;
using UnityEngine;

public class Coin :MonoBehaviour
{
    private int coinNum;
    Vector3 pos;
    void Start()
    {
        transform.DOLocalMoveX(transform.position.x + 1.3f, 0.5f, false).OnComplete(() =>
        {
            transform.DOMove(new Vector3(pos.x, pos.y, 0), 0.5f, false).OnComplete(() =>
            {
                GameForm.Instance.coin += coinNum;
                GameObject.Destroy(gameObject);
            });
        });
    }

    private void Update()
    {
        // Recomputed every frame so the flight target tracks the counter as the camera moves. It
        // is read when the first tween finishes.
        pos = Camera.main.ScreenToWorldPoint(GameForm.Instance.coinTarget.position);

    }
    public void InitData(int coin)
    {
        coinNum = coin;
    }
}
