using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    public float speed;//相机追随速度

    public float minPosx;
    public float maxPosx;

    public float minPosy;
    public float maxPosy;

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static CameraFollow Instance { get; private set; }
    public List<Vector3> m_Path= new List<Vector3>();
    void Awake()
    {
        Instance = this;
    }


    public void Move()
    {
        // DOPath takes an array, so the list is copied at call time; points added afterwards do
        // not join this tween.
        Vector3[] v = m_Path.ToArray();
        transform.DOPath(v, GameController.Instance.LevelRoundCfg.Duration, PathType.Linear, PathMode.Full3D, 10, null).SetEase(Ease.Linear).OnComplete(()=> {
            m_Path.Clear();
        });

    }

    void FixCameraPos()
    {
        float playerX = player.transform.position.x;
        float cameraX = transform.position.x;

        float playerY = player.transform.position.y;
        float cameraY = transform.position.y;
        // Example: player x 10, camera x 6, speed 0.5 gives 10 - 6 = 4 > 3, so the camera moves to
        // x 6.5 on this call.
        if (playerX - cameraX > 3)
        {
            transform.position = new Vector3(cameraX + speed, transform.position.y, transform.position.z);
        }
        if (playerX - cameraX < -3)
        {
            transform.position = new Vector3(cameraX - speed, transform.position.y, transform.position.z);
        }
        if (playerY - cameraY > 3)
        {
            transform.position = new Vector3(transform.position.x, cameraY + speed, transform.position.z);
        }
        if (playerY - cameraY < -3)
        {
            transform.position = new Vector3(transform.position.x, cameraY - speed, transform.position.z);
        }

        // The clamp runs after the step, so the bounds win even when the player stands outside
        // them.
        float processX = Mathf.Clamp(transform.position.x, minPosx, maxPosx);
        float processY = Mathf.Clamp(transform.position.y, minPosy, maxPosy);
        transform.position = new Vector3(processX, processY, transform.position.z);

    }

}
