// Stand-in for the Unity engine, which can't run here: nothing is drawn; the host reads these to show the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// How a surface looks
    /// </summary>
    public class Material : Object
    {
        /// <summary>
        /// Materials made and not yet destroyed
        /// </summary>
        internal static readonly List<Material> live = new List<Material>();

        public Material()
        {
            live.Add(this);
        }

        public Color color { get; set; } = Color.white;

        internal override Object Copy()
        {
            var copy = (Material)base.Copy();
            live.Add(copy);
            return copy;
        }

        internal override void Release()
        {
            live.Remove(this);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Every live object of a type, in a scene or not; here only materials are kept
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Material.live.OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// Shows its object with its own material while enabled
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }

        /// <summary>
        /// The material as assigned; reading material copies nothing here either
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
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
    /// A camera looking along its forward axis at a screen of pixelWidth by pixelHeight
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first camera of the active scene
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

        public bool orthographic { get; set; }

        /// <summary>
        /// Half the height of the view in world units, when orthographic
        /// </summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The view's full height in degrees, when perspective
        /// </summary>
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth { get { return 1280; } }
        public int pixelHeight { get { return 720; } }

        /// <summary>
        /// The world point under a pixel, (0, 0) at the bottom left, z world units in front of the camera
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
            float unitsPerPixel = 2f * halfHeight / pixelHeight;
            return transform.position
                + transform.right * ((position.x - pixelWidth / 2f) * unitsPerPixel)
                + transform.up * ((position.y - pixelHeight / 2f) * unitsPerPixel)
                + transform.forward * position.z;
        }
    }
}
