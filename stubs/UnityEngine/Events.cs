// Stand-in for the Unity engine's events (UnityEngine.Events): the listeners a scene binds to
// buttons, toggles, sliders and input fields, and those the scripts add at run time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener bound in the scene: a public method of a component, with its argument.</summary>
    internal sealed class PersistentCall
    {
        internal readonly Object target;
        internal readonly string method, argument;
        internal PersistentCall(Object target, string method, string argument)
        {
            this.target = target;
            this.method = method;
            this.argument = argument;
        }

        internal void Invoke(object dynamicArgument, bool hasDynamic)
        {
            if (!target) return;
            MethodInfo[] candidates = target.GetType().GetMethods().Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
            MethodInfo mi = candidates.FirstOrDefault(m => m.GetParameters().Length == (argument != null || hasDynamic ? 1 : 0)) ?? candidates.FirstOrDefault();
            if (mi == null) throw new MissingMethodException(target.GetType().Name, method);
            ParameterInfo[] ps = mi.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { argument != null ? SceneFiles.Convert(argument, ps[0].ParameterType, null) : dynamicArgument };
            mi.Invoke(target, args);
        }
    }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        internal void AddPersistent(PersistentCall call) { persistent.Add(call); }

        internal UnityEventBase CopyPersistent(Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => new PersistentCall(remap(p.target), p.method, p.argument)).ToList();
            return copy;
        }

        protected void InvokePersistent(object argument, bool hasArgument)
        {
            foreach (PersistentCall call in persistent.ToList())
                Engine.Guard(() => call.Invoke(argument, hasArgument));
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        /// <summary>
        /// Listeners can only be added here, unlike Unity's UnityEvent, which also has
        /// RemoveListener and RemoveAllListeners; and only the one-argument generic exists, where
        /// Unity goes up to four.
        /// </summary>
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToList()) Engine.Guard(() => a());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToList()) Engine.Guard(() => a(arg0));
        }
    }
}
