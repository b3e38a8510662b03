// Stand-in for the Unity engine, which can't run here: nothing is drawn; the host reads these to show the screen.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// How a surface looks
    /// </summary>
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Shows its object with its own material while enabled
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A line between two positions, shaded from its start colour to its end colour
    /// </summary>
    public class LineRenderer : Renderer
    {
        private Vector3 start;
        private Vector3 end;

        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; }
        public Color endColor { get; set; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index == 0)
            {
                start = position;
            }
            else
            {
                end = position;
            }
        }

        public Vector3 GetPosition(int index)
        {
            return index == 0 ? start : end;
        }
    }

    /// <summary>
    /// An orthographic camera looking along its forward axis at a screen of pixelWidth by pixelHeight
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first camera of the active scene
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

        /// <summary>
        /// Half the height of the view in world units
        /// </summary>
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get { return 1280; } }
        public int pixelHeight { get { return 720; } }

        /// <summary>
        /// The world point under a pixel, (0, 0) at the bottom left, z world units in front of the camera
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            return transform.position
                + transform.right * ((position.x - pixelWidth / 2f) * unitsPerPixel)
                + transform.up * ((position.y - pixelHeight / 2f) * unitsPerPixel)
                + transform.forward * position.z;
        }
    }
}
