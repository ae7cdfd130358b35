/*
 * Carries a start point and an end point as public, mutable 2D vectors, both set by the
 * constructor.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RectToDrawInfo
{
    public Vector2 startPoint;
    public Vector2 endPoint;

    public RectToDrawInfo(Vector2 startPoint, Vector2 endPoint)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
    }
}
