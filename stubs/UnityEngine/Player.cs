// A stand-in for the Unity engine: the player that holds the scene and runs its frames, with the
// input, time and application calls it hands the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly List<Transform> roots = new List<Transform>();
        public static bool quit;
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(IEnumerator routine, double at)> routines = new List<(IEnumerator, double)>();
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static GameObject hovered;
        static double time;

        public static void Clear()
        {
            roots.Clear();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            hovered = null;
            quit = false;
            Input.Clear();
        }

        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Walk);

        static IEnumerable<GameObject> Walk(Transform t) => t.children.ToList().SelectMany(Walk).Prepend(t.gameObject);

        static List<MonoBehaviour> Behaviours() => Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static IEnumerable<BoxCollider> Colliders() =>
            Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).Where(c => c != null);

        // The host's input events, such as a button's click, are handled first in Update, as Unity's
        // event system would.
        public static void Frame(float deltaTime, Action events = null)
        {
            // Only Start, Update, LateUpdate, the collision messages and OnMouseEnter or
            // OnMouseExit are sent; Awake, OnEnable and FixedUpdate never run, unlike in Unity.
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            Contacts();
            MouseOver();
            events?.Invoke();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
                Send(b, "Update");
            // The tolerance absorbs the rounding of many frame lengths added up.
            foreach (var r in routines.Where(r => r.at <= time + 1e-6).ToList())
            {
                routines.Remove(r);
                Resume(r.routine);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
                Send(b, "LateUpdate");
            doomed.OfType<GameObject>().ToList().ForEach(g => g.Kill());
            doomed.Clear();
            Input.Clear();
            time += deltaTime;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        static void Send(GameObject g, string message, params object[] args) =>
            g.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, args));

        static void Contacts()
        {
            var boxes = Colliders().OrderBy(c => c.id).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].GetComponent<Rigidbody>() != null || boxes[j].GetComponent<Rigidbody>() != null) && boxes[i].Overlaps(boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var pair in now)
                Touch(pair, contacts.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter");
            foreach (var pair in contacts.Except(now))
                Touch(pair, "OnCollisionExit");
            contacts = now;
        }

        static void Touch((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (BoxCollider box in new[] { pair.a, pair.b }.Where(box => !box.destroyed))
                Send(box.gameObject, message, new Collision());
        }

        static void MouseOver()
        {
            GameObject now = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, ~4) ? hit.transform.gameObject : null;
            if (ReferenceEquals(now, hovered))
                return;
            if (hovered != null)
                Send(hovered, "OnMouseExit");
            if (now is not null)
                Send(now, "OnMouseEnter");
            hovered = now;
        }
    }

    public enum KeyCode { LeftControl, RightControl }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetKey(KeyCode key) => keys.Contains(key.ToString());
        /// <summary>
        /// This is the same test as GetKey, true while the key is in the set, rather than Unity's
        /// true only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(string name) => keys.Contains(name);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        /// <summary>
        /// An axis that was never set reads as 0 here, whereas Unity throws an ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        internal static void Clear()
        {
            keys.Clear();
            axes.Clear();
            Array.Clear(buttons);
            Array.Clear(buttonsDown);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static void Quit() => Player.quit = true;

        // Nothing is rendered here, so the capture is a blank 1 x 1 PNG.
        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
    }
}
