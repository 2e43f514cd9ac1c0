// Stands in for the engine's events (UnityEngine.Events: UnityAction, UnityEvent, UnityEvent<T0>).
// A plain stand-in written for running the scripts on .NET; not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Like the engine: a throwing listener is logged and the others still run.
        internal static void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction call) { int i = calls.LastIndexOf(call); if (i >= 0) calls.RemoveAt(i); }
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            foreach (var c in calls.ToArray()) Call(() => c());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { int i = calls.LastIndexOf(call); if (i >= 0) calls.RemoveAt(i); }
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (var c in calls.ToArray()) Call(() => c(arg0));
        }
    }
}
