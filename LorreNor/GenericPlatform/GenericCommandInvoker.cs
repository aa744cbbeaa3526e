/*
 * Turns a stored MethodInfo into a typed delegate on demand: static methods are bound without a
 * target, and instance methods are bound to the object the caller supplies. The handler,
 * can-execute and selector invokers reuse this binding. The selector also fetches its owner's
 * object and runs the resulting filter delegate against a command. Nested helpers either keep a
 * delegate's target weakly, together with the method and type handles needed to rebuild it, or
 * hold a target strongly until disposed.
 */
using System;
using System.Reflection;

namespace LorreNor.GenericPlatform
{
    internal class GenericCommandInvoker :
        IDisposable
    {
        private readonly MethodInfo mi;

        protected GenericCommandInvoker(MethodInfo methodInfo)
        {
            if (methodInfo == null) throw new ArgumentNullException("methodInfo");
            mi = methodInfo;
        }

        public bool TryGetHandler<THandler>(object owner, out THandler handler) where THandler : class
        {
            // Builds a new delegate on every call; nothing is cached.
            var m = mi;
            if (m.IsStatic)
            {
                // CreateDelegate with throwOnBindFailure set to false returns null when the
                // signature does not fit THandler, so a mismatch becomes false instead of an
                // exception.
                var d = Delegate.CreateDelegate(typeof(THandler), m, false);
                handler = d as THandler;
                return handler != null;
            }

            // An instance method needs a target; without one, no delegate can be made.
            if (owner != null)
            {
                var d = Delegate.CreateDelegate(typeof(THandler), owner, m, false);
                handler = d as THandler;
                return handler != null;
            }

            handler = null;
            return false;
        }

        public void Dispose()
        {
        }

        private sealed class WeakHandler<THandler> where THandler : class
        {
            /// <summary>
            /// Null for a static method; otherwise the target is tracked weakly so that it can be
            /// collected.
            /// </summary>
            private readonly WeakReference wr;
            private readonly RuntimeMethodHandle mi;
            private readonly RuntimeTypeHandle th;

            public WeakHandler(THandler handler)
            {
                var @delegate = handler as Delegate;
                if (@delegate == null) throw new ArgumentException("Параметр должен быть делегатой", nameof(handler));
                var o = @delegate.Target;
                if (o != null)
                {
                    wr = new WeakReference(o, false);
                }

                mi = @delegate.Method.MethodHandle;
                // The declaring type handle is kept with the method handle so the method can be
                // resolved again later.
                th = @delegate.Method.DeclaringType?.TypeHandle ?? default(RuntimeTypeHandle);
            }

            public WeakHandler(object target, MethodInfo mi)
            {
                if (target != null)
                {
                    wr = new WeakReference(target, false);
                }

                this.mi = mi.MethodHandle;
                th = mi.DeclaringType?.TypeHandle ?? default(RuntimeTypeHandle);
            }

            public bool IsAlive
            {
                get { return wr.IsAlive; }
            }

            public bool TryGetHandler(out THandler handler)
            {
                var reference = wr;
                // No weak reference means the method is static, so it is rebuilt without a target.
                if (reference == null)
                {
                    var method = (MethodInfo) MethodBase.GetMethodFromHandle(mi, th);
                    handler = (THandler) (object) Delegate.CreateDelegate(typeof(THandler), method);
                    return true;
                }

                // Reads Target once into a local, so a collection between the check and the bind
                // cannot lose the object.
                var o = reference.Target;
                if (o != null)
                {
                    var method = (MethodInfo) MethodBase.GetMethodFromHandle(mi, th);
                    handler = (THandler) (object) Delegate.CreateDelegate(typeof(THandler), o, method);
                    return true;
                }

                // The target has been collected, so there is nothing to call.
                handler = null;
                return false;
            }
        }

        private sealed class WeakRefHolder : IDisposable
        {
            private readonly WeakReference reference;

            public WeakRefHolder(WeakReference reference)
            {
                this.reference = reference;
                // Takes a strong reference at construction, which keeps the target alive until
                // Dispose drops it.
                TargetObject = reference.Target;
            }

            public bool IsAlive
            {
                get {  return reference.IsAlive; }
            }

            public object TargetObject { get; private set; }

            public void Dispose()
            {
                TargetObject = null;
            }
        }
    }

    internal class GenericCommandHandlerInvoker :
        GenericCommandInvoker
    {
        public GenericCommandHandlerInvoker(MethodInfo methodInfo)
            : base(methodInfo)
        {
        }
    }

    internal class GenericCommandCanExecuteInvoker :
        GenericCommandInvoker
    {
        public GenericCommandCanExecuteInvoker(MethodInfo methodInfo)
            : base(methodInfo)
        {
        }
    }

    internal class GenericCommandSelector :
        GenericCommandInvoker
    {
        private readonly GenericCommandOwner commandOwner;

        public GenericCommandSelector(GenericCommandOwner commandOwner, MethodInfo methodInfo)
            : base(methodInfo)
        {
            this.commandOwner = commandOwner;
        }

        internal bool IsApplicable(GenericCommandInstance commandInstance)
        {
            if (ReferenceEquals(commandInstance, null) || !commandInstance.IsAlive) return false;
            // Returns false when the command is missing or dead, the owner's object is gone, or
            // the method does not fit the filter delegate; otherwise it returns the filter's
            // verdict.
            if (!commandOwner.TryGetObject(out var locker)) return false;
            if (!TryGetHandler<GenericCommandFilterDelegate>(locker, out var @delegate)) return false;
            var @bool = @delegate(commandInstance);
            return @bool;
        }
    }
}
