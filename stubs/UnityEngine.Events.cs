// Stands in for UnityEngine.Events (Unity's UnityEvent and UnityAction): the callback lists behind
// Button.onClick and InputField.onEndEdit. Listeners added in code only; no inspector (persistent) calls.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners are kept as one immutable multicast delegate: an Invoke runs the ones there when it began,
    /// and an event copied by Instantiate never adds to the original's listeners.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal Delegate calls;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls = Delegate.Combine(calls, call); }
        public void Invoke() { ((UnityAction)calls)?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls = Delegate.Combine(calls, call); }
        public void Invoke(T0 arg0) { ((UnityAction<T0>)calls)?.Invoke(arg0); }
    }
}
