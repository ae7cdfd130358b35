// Stand-in for the Unity engine: Camera (plain orthographic mapping), renderers, colliders, TextMesh and asset placeholders.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    // Looks along +z from its position; shows orthographicSize world units above and below the centre.
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        // The first enabled, running camera tagged "MainCamera", by scene, then depth first in each root.
        public static Camera main
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (SceneManagement.SceneData scene in SceneManagement.SceneManager.s_Scenes)
                {
                    foreach (GameObject root in scene.roots)
                        GameObject.Collect(root, typeof(Camera), false, cameras);
                }
                return cameras.Find(c => c.enabled && c.tag == "MainCamera");
            }
        }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        private static float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * m_OrthographicSize * aspect, c.y + (p.y - 0.5f) * 2f * m_OrthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2f * m_OrthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2f * m_OrthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // No meshes here: a unit box at the object's position, scaled by its scale.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    // No physics engine: trigger messages reach scripts through SendMessage.
    public class Collider2D : Behaviour
    {
    }

    public sealed class PolygonCollider2D : Collider2D
    {
    }

    public sealed class TextMesh : Component
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    // Placeholders of art and sound: a name only.
    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
            }
        }
    }
}
