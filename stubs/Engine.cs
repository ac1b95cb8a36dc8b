// Stand-in for the Unity player loop: scene loading, Awake/Start/Update, coroutines on a clock,
// taps through the topmost raycast target, the back key and going to the background. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Width = 1920, Height = 1080, FrameTime = 1 / 30f;
        /// <summary>
        /// The screen point of the world origin: screen points less this are world points.
        /// </summary>
        public static readonly Vector3 ScreenCentre = new Vector3(Width / 2, Height / 2, 0);

        public static float time;
        static long frames;
        public static bool quit;
        public static Action<string> Print = text => { };
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static int? pendingScene;
        internal static Vector2? touch;
        internal static KeyCode key;
        static Vector2? nextTouch;
        static KeyCode nextKey;
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public Component owner;
            public IEnumerator body;
            public float resumeAt;
        }

        /// <summary>
        /// Starts the game afresh on scene 0, with nothing kept from an earlier run but PlayerPrefs.
        /// </summary>
        public static void Boot()
        {
            foreach (GameObject root in roots.ToList())
                Destroy(root);
            routines.Clear();
            quit = false;
            LoadScene(0);
        }

        /// <summary>
        /// Active objects of the scene, parents before children, in drawing order.
        /// </summary>
        public static IEnumerable<GameObject> Objects() => roots.SelectMany(r => Tree(r.transform));

        static IEnumerable<GameObject> Tree(Transform t)
        {
            if (!t.gameObject.activeSelf)
                yield break;
            yield return t.gameObject;
            foreach (Transform child in t.children)
                foreach (GameObject go in Tree(child))
                    yield return go;
        }

        public static List<T> All<T>() => Objects().SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Tap(Vector2 screenPoint) => nextTouch = screenPoint;

        public static void Press(KeyCode pressed) => nextKey = pressed;

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                Call(b, "OnApplicationPause", paused);
        }

        public static void Wait(float seconds)
        {
            for (int count = (int)Math.Round(seconds / FrameTime); count > 0 && !quit; count--)
                Frame();
        }

        static void Frame()
        {
            time = ++frames * FrameTime;
            touch = nextTouch;
            key = nextKey;
            nextTouch = null;
            nextKey = KeyCode.None;
            if (touch != null)
                Click(touch.Value);
            List<MonoBehaviour> behaviours = All<MonoBehaviour>();
            Awaken(behaviours);
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.gameObject.destroyed))
                Call(b, "Update");
            foreach (Routine r in routines.ToList().Where(r => r.resumeAt <= time + 1e-4f))
                Step(r);
            touch = null;
            key = KeyCode.None;
            if (pendingScene != null)
                LoadScene(pendingScene.Value);
        }

        static void LoadScene(int index)
        {
            pendingScene = null;
            foreach (GameObject root in roots.Where(r => !r.kept).ToList())
                Destroy(root);
            roots.AddRange(index == 0 ? Scenes.Menu() : Scenes.Game());
            Awaken(All<MonoBehaviour>());
        }

        static void Awaken(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
                // As in the engine, each object gets OnApplicationPause(false) as it starts.
                Call(b, "OnApplicationPause", false);
            }
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException.ToString());
            }
        }

        /// <summary>
        /// Gives the tap to the Button on the topmost raycast target under it, or on its nearest
        /// ancestor; a point off the screen reaches nothing.
        /// </summary>
        static void Click(Vector2 point)
        {
            Vector3 world = (Vector3)point - ScreenCentre;
            if (!OnScreen(world))
                return;
            Graphic hit = All<Graphic>().LastOrDefault(g => g.raycastTarget && g.transform is RectTransform rect
                && Math.Abs(world.x - rect.position.x) <= rect.sizeDelta.x / 2 && Math.Abs(world.y - rect.position.y) <= rect.sizeDelta.y / 2);
            Button button = hit?.GetComponentInParent<Button>();
            try
            {
                button?.onClick(button.gameObject);
            }
            catch (Exception e)
            {
                Print(e.ToString());
            }
        }

        public static bool OnScreen(Vector3 world) => Math.Abs(world.x) <= Width / 2 && Math.Abs(world.y) <= Height / 2;

        public static void Run(Component owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        static void Step(Routine r)
        {
            routines.Remove(r);
            if (r.owner.gameObject.destroyed)
                return;
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Print(e.ToString());
                return;
            }
            r.resumeAt = time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 1e-3f);
            routines.Add(r);
        }

        /// <summary>
        /// Copies a whole tree, components and all; references to objects inside it point at the
        /// copy. Active copies placed in the scene get Awake at once.
        /// </summary>
        public static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object inner))
                            f.SetValue(c, inner);
            Awaken(Tree(copy.transform).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList());
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            if (copy.transform is RectTransform rect)
                rect.sizeDelta = ((RectTransform)original.transform).sizeDelta;
            foreach (Component c in original.components.Skip(1))
            {
                Component cc = c.CloneTo(copy);
                if (cc is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        public static void Destroy(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToList())
                Destroy(t.gameObject);
            go.destroyed = true;
            go.transform.SetParent(null);
            roots.Remove(go);
        }
    }
}
