// A stand-in for the Unity engine: objects, components and the scene graph, as far as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vec = System.Numerics.Vector3;
using Quat = System.Numerics.Quaternion;

#pragma warning disable CS0660, CS0661 // == tells destroyed objects from live ones; Equals stays by reference.
namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;

        /// <summary>
        /// Only GameObjects are removed at the end of the frame here; a component passed in stays
        /// in place, where Unity would remove it.
        /// </summary>
        public static void Destroy(Object obj) => Player.doomed.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.Clone((Vec)position - original.transform.position);
            clone.name += "(Clone)";
            clone.transform.rotation = rotation;
            return clone;
        }

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Player.Resume(routine);

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.roots.Add(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag flips: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Player.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Clone(Vec offset)
        {
            var clone = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            clone.transform.position = (Vec)transform.position + offset;
            clone.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1))
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(offset).transform.parent = clone.transform;
            return clone;
        }

        internal void Kill()
        {
            transform.Siblings.Remove(transform);
            Mark(this);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(c => Mark(c.gameObject));
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// This holds a world position only, so moving a parent leaves its children where they are,
        /// whereas in Unity children follow their parent.
        /// </summary>
        public Vector3 position;
        internal Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Siblings.Remove(this);
                parentTransform = value;
                Siblings.Add(this);
            }
        }

        internal List<Transform> Siblings => parentTransform is null ? Player.roots : parentTransform.children;

        public Vector3 eulerAngles
        {
            get
            {
                Vec forward = Vec.Transform(Vec.UnitZ, rotation.q), right = Vec.Transform(Vec.UnitX, rotation.q), up = Vec.Transform(Vec.UnitY, rotation.q);
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.Y, -1, 1))), Degrees(MathF.Atan2(forward.X, forward.Z)), Degrees(MathF.Atan2(right.Y, up.Y)));
            }
            set => rotation.q = Quat.CreateFromYawPitchRoll(value.y * Mathf.Deg2Rad, value.x * Mathf.Deg2Rad, value.z * Mathf.Deg2Rad);
        }

        static float Degrees(float radians) => (radians / Mathf.Deg2Rad + 360) % 360;

        public void LookAt(Vector3 target)
        {
            Vec d = (Vec)target - position;
            eulerAngles = new Vector3(Degrees(MathF.Atan2(-d.Y, MathF.Sqrt(d.X * d.X + d.Z * d.Z))), Degrees(MathF.Atan2(d.X, d.Z)), 0);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quat turn = Quat.CreateFromAxisAngle(Vec.Normalize(axis), angle * Mathf.Deg2Rad);
            position = (Vec)point + Vec.Transform((Vec)position - point, turn);
            rotation.q = turn * rotation.q;
        }

        public void Translate(Vector3 translation) => position = (Vec)position + Vec.Transform(translation, rotation.q);

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
