/*
 * Stores a delegate without keeping its target alive. It holds a weak reference to the target plus
 * handles to the method and its declaring type, and it rebuilds a THandler delegate on demand
 * while the target is still alive. A delegate with no target keeps a null reference and can always
 * be rebuilt. Equals matches a delegate by target identity and method handle.
 */
using System;
using System.Reflection;
using System.Diagnostics.Contracts;

namespace LorreNor.Shared
{
    internal sealed class WeakHandler<THandler> : IEquatable<Delegate>
        where THandler : class
    {
        private readonly WeakReference wr;
        private readonly RuntimeMethodHandle mi;
        private RuntimeTypeHandle th;
        /// <summary>
        /// Set only when the method has a declaring type; GetMethod then resolves the method
        /// through the type handle, which methods of generic types need.
        /// </summary>
        private Boolean hasTh;

        private WeakHandler(WeakReference wr, RuntimeMethodHandle mi)
        {
            this.wr = wr;
            this.mi = mi;
        }

        public static WeakHandler<THandler> Create(THandler handler)
        {
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));

            // THandler is only constrained to class, so a non-delegate handler is rejected here at
            // runtime.
            var deleg = handler as Delegate;
            if (deleg == null)
                throw new ArgumentException("Параметр должен быть типа Delegate", nameof(handler));

            object target = deleg.Target;
            return Create(target, deleg.Method);
        }

        private static WeakHandler<THandler> Create(Object target, MethodInfo mi)
        {
            // A null target, as for a static method, leaves wr null, so IsAlive stays true.
            var wh = (target == null)
                 ? new WeakHandler<THandler>(null, mi.MethodHandle)
                 : new WeakHandler<THandler>(new WeakReference(target, false), mi.MethodHandle);
            if (mi.DeclaringType != null)
            {
                wh.th = mi.DeclaringType.TypeHandle;
                wh.hasTh = true;
            }
            return wh;
        }

        private MethodInfo GetMethod()
        {
            return (MethodInfo)(hasTh
                ? MethodBase.GetMethodFromHandle(mi, th)
                : MethodBase.GetMethodFromHandle(mi));
        }

        public Boolean IsAlive
        {
            get { return wr == null || wr.IsAlive; }
        }

        public Boolean TryGetHandler(out THandler handler)
        {
            var wrLocal = this.wr;
            if (wrLocal == null)
            {
                var mInfo = GetMethod();
                handler = (THandler)(Object)Delegate.CreateDelegate(typeof(THandler), mInfo);
                return true;
            }

            var target = wrLocal.Target;
            if (target != null)
            {
                var mInfo = GetMethod();
                handler = (THandler)(Object)Delegate.CreateDelegate(typeof(THandler), target, mInfo);
                return true;
            }

            // The target has been collected, so no handler can be rebuilt.
            handler = null;

            return false;
        }

        public Boolean Equals(Delegate other)
        {
            if (other == null)
                return false;

            // Targets are compared by reference and methods by handle, and a collected target
            // reads as null.
            var target = this.wr == null ? null : this.wr.Target;
            return (target == other.Target) && other.Method.MethodHandle.Equals(this.mi);
        }
    }
}
