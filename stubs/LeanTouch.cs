// Stands in for the Lean Touch input library (Lean.Touch: LeanTouch, LeanFinger, LeanGesture, LeanSelectable,
// LeanSelectableBehaviour). A plain stand-in: the LeanTouch component reads UnityEngine.Input.touches each frame.
// LeanSelectable.IsMovable is this project's customisation. Not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        public float Age;
        public bool Set, Down, Up;
        /// <summary>
        /// Always false in this stub, so GetFingers never drops a finger for ignoreGuiFingers; Lean
        /// Touch sets it when the finger begins over UI.
        /// </summary>
        public bool StartedOverGui => false;
        public Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;
        public Vector2 ScreenDelta => ScreenPosition - LastScreenPosition;

        public Ray GetRay(Camera camera = null)
        {
            LeanTouch.GetCamera(ref camera);
            return camera.ScreenPointToRay(ScreenPosition);
        }

        public Vector3 GetWorldPosition(float distance, Camera camera = null) => World(ScreenPosition, distance, camera);
        public Vector3 GetLastWorldPosition(float distance, Camera camera = null) => World(LastScreenPosition, distance, camera);

        static Vector3 World(Vector2 p, float distance, Camera camera)
        {
            if (!LeanTouch.GetCamera(ref camera)) return default;
            return camera.ScreenToWorldPoint(new Vector3(p.x, p.y, distance));
        }
    }

    [DefaultExecutionOrder(-100)]
    public class LeanTouch : MonoBehaviour
    {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerUp;
        static readonly List<LeanTouch> instances = new List<LeanTouch>();

        void OnEnable() => instances.Add(this);
        void OnDisable() => instances.Remove(this);

        void Update()
        {
            if (instances.Count == 0 || instances[0] != this) return;
            Fingers.RemoveAll(f => f.Up);
            var seen = new HashSet<LeanFinger>();
            var began = new List<LeanFinger>();
            foreach (var t in Input.touches.ToArray())
            {
                var f = Fingers.FirstOrDefault(x => x.Index == t.fingerId);
                if (f == null)
                {
                    f = new LeanFinger { Index = t.fingerId, StartScreenPosition = t.position, LastScreenPosition = t.position, ScreenPosition = t.position, Down = true };
                    Fingers.Add(f);
                    began.Add(f);
                }
                else
                {
                    f.LastScreenPosition = f.ScreenPosition;
                    f.ScreenPosition = t.position;
                    f.Age += Time.deltaTime;
                    f.Down = false;
                }
                f.Set = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
                f.Up = !f.Set;
                seen.Add(f);
            }
            foreach (var f in Fingers)
                if (!seen.Contains(f)) { f.LastScreenPosition = f.ScreenPosition; f.Down = false; f.Set = false; f.Up = true; }

            foreach (var f in began) Raise(OnFingerDown, f);
            foreach (var f in Fingers.Where(x => x.Up).ToArray())
            {
                foreach (var s in LeanSelectable.Instances.ToArray())
                    if (s && s.SelectingFinger == f) s.SelectUp(f);
                Raise(OnFingerUp, f);
            }
        }

        internal static void ResetState()
        {
            Fingers.Clear();
            OnFingerDown = null;
            OnFingerUp = null;
        }

        static void Raise(Action<LeanFinger> e, LeanFinger f)
        {
            if (e == null) return;
            foreach (Action<LeanFinger> d in e.GetInvocationList())
            {
                try { d(f); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0, LeanSelectable requiredSelectable = null)
        {
            var list = new List<LeanFinger>();
            foreach (var f in Fingers)
            {
                if (!(f.Set || f.Down)) continue;
                if (ignoreGuiFingers && f.StartedOverGui) continue;
                if (requiredSelectable != null && requiredSelectable.SelectingFinger != f) continue;
                list.Add(f);
            }
            if (requiredFingerCount > 0 && list.Count != requiredFingerCount) return null;
            return list;
        }

        public static bool GetCamera(ref Camera camera, GameObject gameObject = null)
        {
            // This stub ignores the gameObject argument and falls back straight to Camera.main,
            // while Lean Touch first tries a Camera on that object.
            if (camera == null) camera = Camera.main;
            return camera != null;
        }
    }

    public static class LeanGesture
    {
        public static Vector2 GetScreenCenter(List<LeanFinger> fingers) => Average(fingers, f => f.ScreenPosition);
        public static Vector2 GetLastScreenCenter(List<LeanFinger> fingers) => Average(fingers, f => f.LastScreenPosition);
        public static Vector2 GetScreenDelta(List<LeanFinger> fingers) => Average(fingers, f => f.ScreenDelta);

        static Vector2 Average(List<LeanFinger> fingers, Func<LeanFinger, Vector2> get)
        {
            if (fingers == null || fingers.Count == 0) return Vector2.zero;
            var sum = Vector2.zero;
            foreach (var f in fingers) sum += get(f);
            return sum / fingers.Count;
        }

        public static Vector3 GetWorldDelta(List<LeanFinger> fingers, float distance, Camera camera = null)
        {
            if (fingers == null || fingers.Count == 0 || !LeanTouch.GetCamera(ref camera)) return Vector3.zero;
            var sum = Vector3.zero;
            foreach (var f in fingers) sum += f.GetWorldPosition(distance, camera) - f.GetLastWorldPosition(distance, camera);
            return sum / fingers.Count;
        }

        // Last average distance to the centre divided by the current one; 1 with fewer than two fingers.
        public static float GetPinchRatio(List<LeanFinger> fingers, float wheelSensitivity = 0f)
        {
            // This stub ignores wheelSensitivity and returns 1 with fewer than two fingers, while
            // Lean Touch can turn mouse wheel scrolling into a pinch ratio.
            if (fingers == null || fingers.Count < 2) return 1f;
            Vector2 c = GetScreenCenter(fingers), lc = GetLastScreenCenter(fingers);
            float now = 0, last = 0;
            foreach (var f in fingers)
            {
                now += Vector2.Distance(f.ScreenPosition, c);
                last += Vector2.Distance(f.LastScreenPosition, lc);
            }
            return now > 0 && last > 0 ? last / now : 1f;
        }
    }

    public class LeanSelectable : MonoBehaviour
    {
        internal static readonly List<LeanSelectable> Instances = new List<LeanSelectable>();

        public bool IsMovable;
        public LeanFinger SelectingFinger;
        bool isSelected;
        public bool IsSelected => isSelected;

        void OnEnable() => Instances.Add(this);
        void OnDisable() => Instances.Remove(this);

        public void Select(LeanFinger finger)
        {
            isSelected = true;
            SelectingFinger = finger;
            foreach (var b in GetComponents<LeanSelectableBehaviour>()) b.Raise(0, finger);
        }

        public void Deselect()
        {
            if (!isSelected) return;
            isSelected = false;
            SelectingFinger = null;
            foreach (var b in GetComponents<LeanSelectableBehaviour>()) b.Raise(2, null);
        }

        internal void SelectUp(LeanFinger finger)
        {
            foreach (var b in GetComponents<LeanSelectableBehaviour>()) b.Raise(1, finger);
        }
    }

    public abstract class LeanSelectableBehaviour : MonoBehaviour
    {
        LeanSelectable selectable;
        public LeanSelectable Selectable => selectable != null ? selectable : (selectable = GetComponent<LeanSelectable>());

        protected virtual void OnSelect(LeanFinger finger) { }
        protected virtual void OnSelectUp(LeanFinger finger) { }
        protected virtual void OnDeselect() { }

        // 0 = OnSelect, 1 = OnSelectUp, 2 = OnDeselect; a throwing handler is logged like the engine does.
        internal void Raise(int what, LeanFinger finger)
        {
            try
            {
                if (what == 0) OnSelect(finger);
                else if (what == 1) OnSelectUp(finger);
                else OnDeselect();
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
