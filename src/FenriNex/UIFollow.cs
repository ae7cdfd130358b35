/*
 * Each frame, projects the target's world position plus offset through the camera and moves this
 * object's RectTransform to that screen point.
 */
using DG.Tweening;
using UnityEngine;

namespace FenriNex
{
    public class UIFollow : MonoBehaviour
    {
        public Vector3 offset;
        public Transform followTarget;
        public Camera m_camera;
        private void Update()
        {
            Vector2 pos = m_camera.WorldToScreenPoint(followTarget.position + offset);
            this.GetComponent<RectTransform>().position = pos;
        }
    }
}
