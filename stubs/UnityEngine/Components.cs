// A stand-in for the Unity engine: the camera, colliders, ray casts and materials, with nothing drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Vec = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => Player.Objects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault();

        // A 60 degree vertical field of view on an 800 x 600 screen, (0, 0) at the bottom left.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = MathF.Tan(30 * Mathf.Deg2Rad);
            var direction = new Vec((pos.x / 400 - 1) * h * 4 / 3, (pos.y / 300 - 1) * h, 1);
            return new Ray(transform.position, Vec.Transform(direction, transform.rotation.q));
        }
    }

    /// <summary>
    /// Unlike Unity's, a body here never falls or moves under physics. Its presence on either box
    /// only lets Player raise collision messages for that pair.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    /// <summary>
    /// Carries nothing, with no contacts, collider or other object as Unity's Collision reports.
    /// </summary>
    public class Collision
    {
    }

    // Axis-aligned: the transform's rotation is ignored.
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vec Min => (Vec)transform.position - (Vec)size / 2;
        internal Vec Max => (Vec)transform.position + (Vec)size / 2;

        internal bool Overlaps(BoxCollider other)
        {
            Vec overlap = Vec.Min(Max, other.Max) - Vec.Max(Min, other.Min);
            return overlap.X > 1e-4f && overlap.Y > 1e-4f && overlap.Z > 1e-4f;
        }

        // Distance along the ray to where it enters the box, if it does.
        internal float? Enter(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vec origin = ray.origin, direction = ray.direction, min = Min, max = Max;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                        return null;
                    continue;
                }
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far && near >= 0 ? near : null;
        }
    }

    public static class LayerMask
    {
        // Unity's own layers; the project's own are declared by the host, as project settings would.
        public static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>
        /// Only eight layers exist here, against Unity's 32. A name not in the table shifts by -1
        /// and sets the sign bit, where Unity leaves it out. A repeated name is added twice rather
        /// than or-ed.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << Array.IndexOf(layers, n));
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (BoxCollider box in Player.Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) == 1))
                if (box.Enter(ray) is float distance && distance <= best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { point = (Vec)ray.origin + (Vec)ray.direction * distance, transform = box.transform };
                }
            return hitInfo.transform is not null;
        }
    }

    public class Material
    {
        public readonly Dictionary<string, object> values;
        internal Material() => values = new Dictionary<string, object>();
        internal Material(Material source) => values = new Dictionary<string, object>(source.values);
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => values[name] = value;
    }

    public class Renderer : Component
    {
        bool instanced;
        public Material sharedMaterial = new Material();
        public Dictionary<string, object> block = new Dictionary<string, object>();

        // The first use gives this renderer its own copy, which it then shows.
        public Material material
        {
            get
            {
                if (!instanced)
                    sharedMaterial = new Material(sharedMaterial);
                instanced = true;
                return sharedMaterial;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = new Dictionary<string, object>(properties.values);

        internal override Component Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.instanced = false;
            return copy;
        }
    }
}
