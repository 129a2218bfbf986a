// Stand-in for what Unity's player does with a finger, a key and the screen: it turns the host's
// commands into the input the game's scripts receive, and reports what the screen holds. Used by
// the Player program and by the tests, which drive a scene as the Player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TouchScript.Gestures;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>An active object by path. Copies that Instantiate names alike are told apart as
        /// NAME#N, the Nth (from 1) of that name under its parent: Content/SurveyEntry(Clone)#2/Answer0.</summary>
        static GameObject Active(string path)
        {
            GameObject g = GameObject.Find(path);
            int hash = path.IndexOf('#'), parent = path.LastIndexOf('/', Math.Max(hash, 0));
            if (g == null && hash > 0 && parent > 0)
            {
                int slash = path.IndexOf('/', hash);
                string name = path.Substring(parent + 1, hash - parent - 1);
                int n = int.Parse(path.Substring(hash + 1, (slash < 0 ? path.Length : slash) - hash - 1), Inv);
                g = Active(path.Substring(0, parent)).transform.children.Select(c => c.gameObject)
                    .Where(c => c.name == name && c.activeInHierarchy).ElementAtOrDefault(n - 1);
                if (g != null && slash > 0) g = g.transform.Find(path.Substring(slash + 1))?.gameObject;
                if (g != null && !g.activeInHierarchy) g = null;
            }
            if (g == null) throw new ArgumentException("no active object " + path);
            return g;
        }

        static T Control<T>(string path) where T : Selectable
        {
            T c = Active(path).GetComponent<T>();
            if (c == null || !c.Usable) throw new ArgumentException(path + " has no " + typeof(T).Name + " that is enabled and interactable");
            return c;
        }

        /// <summary>Each input is followed by the player's next frame, and by the first frame of a scene it loads.</summary>
        static void Then(Action input)
        {
            input();
            Engine.Settle();
        }

        public static void Click(string path) { Button b = Control<Button>(path); Then(() => b.onClick.Invoke()); }
        public static void Toggle(string path, bool on) { Toggle t = Control<Toggle>(path); Then(() => t.isOn = on); }
        public static void Slide(string path, float value) { Slider s = Control<Slider>(path); Then(() => s.value = value); }

        public static void Type(string path, string text)
        {
            InputField f = Control<InputField>(path);
            Then(() =>
            {
                f.text = text;
                f.onEndEdit.Invoke(text);
            });
        }

        public static void Key(string name)
        {
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            Engine.keysPending.Add(key);
            Engine.Settle();
        }

        /// <summary>A click on a 3D object: OnMouseDown on its scripts; it needs a collider.</summary>
        public static void Mouse(string path)
        {
            GameObject g = Active(path);
            if (g.GetComponent<Collider>() == null) throw new ArgumentException(path + " has no collider");
            Then(() =>
            {
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Engine.Send(b, "OnMouseDown");
            });
        }

        /// <summary>Where an object is on the screen: its rectangle's centre, or its projection by the main camera.</summary>
        public static Vector2 ScreenPoint(string path)
        {
            GameObject g = Active(path);
            RectTransform rt = g.transform as RectTransform;
            if (rt != null && rt.screenRect.width > 0) return rt.screenRect.center;
            Camera cam = Camera.main;
            if (cam == null) throw new ArgumentException("no main camera");
            return cam.WorldToScreenPoint(g.transform.position);
        }

        /// <summary>What a finger at the point touches: the front UI graphic, or else the nearest collider.</summary>
        static GameObject HitAt(Vector2 point, out Vector3 worldPoint)
        {
            worldPoint = point;
            List<RaycastResult> results = new List<RaycastResult>();
            PointerEventData data = new PointerEventData(null) { position = point };
            foreach (GraphicRaycaster r in Engine.LiveObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<GraphicRaycaster>()).Where(r => r.enabled))
                r.Raycast(data, results);
            if (results.Count > 0) return results[0].gameObject;
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(point), out hit))
            {
                worldPoint = hit.point;
                return hit.transform.gameObject;
            }
            return null;
        }

        /// <summary>The gestures that get a touch: those on what was hit and its parents, and the
        /// full-screen ones on the main camera and its parents.</summary>
        static List<T> GesturesFor<T>(GameObject hit) where T : Gesture
        {
            List<T> found = new List<T>();
            foreach (Transform start in new[] { hit?.transform, Camera.main?.transform })
                for (Transform t = start; t != null; t = t.parent)
                    found.AddRange(t.GetComponents<T>().Where(g => g.isActiveAndEnabled && !found.Contains(g)));
            return found;
        }

        static int Touch<T>(Vector2 point, Action<T> action) where T : Gesture
        {
            Vector3 world;
            GameObject hit = HitAt(point, out world);
            List<T> gestures = GesturesFor<T>(hit);
            Then(() =>
            {
                foreach (T g in gestures)
                {
                    g.Touch(point, hit != null ? hit.transform : null, world);
                    action(g);
                }
            });
            return gestures.Count;
        }

        /// <summary>A tap; returns how many gestures took it.</summary>
        public static int Tap(Vector2 point) { return Touch<TapGesture>(point, g => g.Tap()); }

        /// <summary>A press released at once: a long press fails, as TouchScript reports a short tap.</summary>
        public static int Press(Vector2 point) { return Touch<LongPressGesture>(point, g => { g.SetState(Gesture.GestureState.Possible); g.SetState(Gesture.GestureState.Failed); }); }

        /// <summary>A press held long enough: the long press ends recognized.</summary>
        public static int LongPress(Vector2 point) { return Touch<LongPressGesture>(point, g => { g.SetState(Gesture.GestureState.Possible); g.SetState(Gesture.GestureState.Ended); }); }

        static int ScreenTransform(TransformType kind, Vector3 delta, float scale)
        {
            List<ScreenTransformGesture> gestures = Engine.LiveObjects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<ScreenTransformGesture>()).Where(g => g.enabled && (g.Type & kind) != 0).ToList();
            Then(() => { foreach (ScreenTransformGesture g in gestures) g.Transform(delta, scale); });
            return gestures.Count;
        }

        /// <summary>A one-finger drag by so many pixels.</summary>
        public static int Drag(float dx, float dy) { return ScreenTransform(TransformType.Translation, new Vector3(dx, dy, 0), 1f); }

        /// <summary>A two-finger pinch; above 1 spreads the fingers.</summary>
        public static int Pinch(float scale) { return ScreenTransform(TransformType.Scaling, Vector3.zero, scale); }

        /// <summary>The active objects under a path (or every root), with what a player sees of them.</summary>
        public static string Show(string path = null)
        {
            StringBuilder sb = new StringBuilder();
            IEnumerable<GameObject> roots = path == null
                ? Engine.LiveObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)
                : new[] { Active(path) };
            foreach (GameObject r in roots) Describe(r, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject g, int depth, StringBuilder sb)
        {
            List<string> parts = new List<string>();
            foreach (Component c in g.components)
            {
                if (c is Behaviour b && !b.enabled) parts.Add(c.GetType().Name + " off");
                if (c is Text t) parts.Add("text=\"" + t.text.Replace("\n", "\\n") + "\"" + (t.color.a < 1 ? " textAlpha=" + t.color.a.ToString("0.##", Inv) : ""));
                else if (c is Image i) parts.Add("sprite=" + (i.sprite ? i.sprite.name : "none"));
                else if (c is RawImage ri) parts.Add("texture=" + (ri.texture ? ri.texture.name : "none"));
                else if (c is CanvasRenderer cr && cr.GetAlpha() < 1) parts.Add("alpha=" + cr.GetAlpha().ToString("0.##", Inv));
                else if (c is UI.Toggle tg) parts.Add("toggle=" + (tg.isOn ? "on" : "off"));
                else if (c is Slider s) parts.Add("slider=" + s.value.ToString("0.##", Inv));
                else if (c is InputField f) parts.Add("input=\"" + f.text + "\"");
                else if (c is Animator a) parts.AddRange(a.bools.Select(p => p.Key + "=" + (p.Value ? "true" : "false")));
                if (c is Selectable sel && !sel.interactable) parts.Add(c.GetType().Name + " not interactable");
            }
            sb.Append(new string(' ', depth * 2)).Append(g.name);
            if (parts.Count > 0) sb.Append("  ").Append(string.Join("  ", parts));
            sb.Append('\n');
            foreach (Transform child in g.transform.children)
                if (child.gameObject.active) Describe(child.gameObject, depth + 1, sb);
        }
    }
}
