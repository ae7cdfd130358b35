/*
 * An actor base that adds only a facing helper, returning a z rotation that turns local down
 * toward a point, eased from the current heading.
 */
using FenriNex;
using UnityEngine;

public class ScalephBoss : PlayerBase
{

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

        // LerpAngle takes the shorter way round and clamps t. At 60 fps t is about 0.067, so each
        // call covers roughly 7% of the remaining turn.
        return new Vector3(0, 0, Mathf.LerpAngle(playerTrans.eulerAngles.z, playerTrans.eulerAngles.z + angleoffset + 180, Time.deltaTime*4));
    }
}
