// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with plain listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        // Instantiate gives a copy its own event; listeners on objects of the copied tree are bound to their copies.
        internal UnityEventBase copy(Func<object, object> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in calls)
            {
                e.calls.Add(d.Target is Object o ? Delegate.CreateDelegate(d.GetType(), remap(o), d.Method) : d);
            }
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only runtime listeners are kept in this stub; Unity's UnityEvent also invokes persistent
        /// listeners set in the inspector.
        /// </summary>
        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
