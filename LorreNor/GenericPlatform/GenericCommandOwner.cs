/*
 * Groups the command elements and invoker objects registered for one owner object, which it holds
 * only through a weak reference, so the container does not by itself keep the owner alive.
 * Elements are added once each and disposed when removed. Invokers are cached per MethodInfo of
 * the handler delegate, and each delegate is first checked to be an instance method on the very
 * object being tracked. Dispose marks the container dead, then removes and disposes every element
 * and invoker; after that AddElement and the GetOrAdd methods throw ObjectDisposedException.
 * Equality needs the same broker, index and ObjectReference instance, while the hash is the
 * owner's hash captured at creation.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;

    /// <summary>Контейнер элементов и обработчиков команд, принадлежащих одному объекту.</summary>
    [DebuggerDisplay("{index}: Container of ({reference.ObjectType})  Disposed: {dispose}")]
    internal sealed class GenericCommandOwner : IEquatable<GenericCommandOwner>, IGenericCommandOwner
    {
        #region Fields

        /// <summary>
        /// Number given by the creator and part of equality, so two containers for the same object
        /// but with different indexes are not equal.
        /// </summary>
        private readonly Int64 index;
        private readonly ObjectReference reference;
        private readonly Object syncObject;
        /// <summary>
        /// Keyed by the element itself, so adding an element equal to one already present is
        /// rejected by TryAdd instead of overwriting it.
        /// </summary>
        private readonly ConcurrentDictionary<GenericCommandElement, GenericCommandElement> elements;
        /// <summary>
        /// One invoker per method: registering the same method again returns the cached invoker,
        /// whatever delegate instance wraps it.
        /// </summary>
        private readonly ConcurrentDictionary<MethodInfo, GenericCommandInvoker> delegates;
        /// <summary>
        /// Volatile so the unlocked checks in AddElement, CheckDelegate and the first check in
        /// Dispose see a Dispose completed on another thread.
        /// </summary>
        private volatile Boolean dispose;

        #endregion

        #region .ctor

        internal GenericCommandOwner(Int64 index, ObjectReference reference, GenericCommandBroker broker)
        {
            this.index = index;
            Broker = broker ?? throw new ArgumentNullException("broker");
            this.reference = reference ?? throw new ArgumentNullException("reference");
            this.elements = new ConcurrentDictionary<GenericCommandElement, GenericCommandElement>();
            this.delegates = new ConcurrentDictionary<MethodInfo, GenericCommandInvoker>();
            this.syncObject = new Object();
        }

        #endregion

        #region Operators

        public static Boolean operator ==(GenericCommandOwner left, GenericCommandOwner right)
        {
            return Equals(left, right);
        }

        public static Boolean operator !=(GenericCommandOwner left, GenericCommandOwner right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Properties

        public Int64 Index
        {
            get { return this.index; }
        }

        public Type ObjectType
        {
            get { return this.reference.ObjectType; }
        }

        public Boolean IsAlive
        {
            // False once disposed, and also once the owner object has been collected, even if the
            // container was never disposed.
            get { return !this.dispose && this.reference.IsAlive; }
        }

        public GenericCommandBroker Broker { get; }

        #endregion

        #region Methods

        /// <summary>Создает слабую ссылку на объект-владелец команд.</summary>
        public static ObjectReference CreateReference(Object reference)
        {
            return new ObjectReference(reference);
        }

        public override Int32 GetHashCode()
        {
            // The hash comes from ObjectReference, which stores the owner's hash taken at
            // construction, so it stays stable after the owner is collected.
            return this.reference.GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((GenericCommandOwner) obj);
        }

        public Boolean Equals(GenericCommandOwner other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The reference is compared by identity, so two containers built with separately
            // created references to the same object are not equal.
            return ReferenceEquals(Broker, other.Broker)
                   && this.index == other.index
                   && ReferenceEquals(this.reference, other.reference);
        }

        public void AddElement(GenericCommandElement element)
        {
            if (this.dispose)
                throw new ObjectDisposedException("GenericCommandOwner", "Данный контейнер элементов уже разрушен.");
            // The element must come from this same broker instance; the check runs before TryAdd,
            // so a foreign element never enters the dictionary.
            if (!ReferenceEquals(Broker, element.Broker))
                throw new ArgumentException(String.Format("Попытка зарегистрировать элемент принадлежащий другому брокеру команд. ElementKey: {0}", element.Key), "element");
            if (!this.elements.TryAdd(element, element))
                throw new ArgumentException(String.Format("Попытка зарегистрировать элемент повторно. ElementKey: {0}", element.Key), "element");
        }

        public Boolean RemoveElement(GenericCommandElement element)
        {
            GenericCommandElement removed;
            // An element that is not present returns false and nothing is disposed; only the entry
            // actually removed here is disposed.
            if (!this.elements.TryRemove(element, out removed))
                return false;

            removed.Dispose();
            return true;
        }

        public GenericCommandHandlerInvoker GetOrAddHandlerDelegate(GenericCommandHandlerDelegate commandDelegate)
        {
            CheckDelegate(commandDelegate);
            // GetOrAdd may run the factory more than once under contention but stores a single
            // invoker; a method already cached as a different invoker kind makes this cast throw
            // InvalidCastException.
            return (GenericCommandHandlerInvoker) this.delegates.GetOrAdd(
                commandDelegate.Method,
                methodInfo => new GenericCommandHandlerInvoker(methodInfo));
        }

        public GenericCommandCanExecuteInvoker GetOrAddCanExecuteDelegate(GenericCommandCanExecuteDelegate commandDelegate)
        {
            CheckDelegate(commandDelegate);
            return (GenericCommandCanExecuteInvoker) this.delegates.GetOrAdd(
                commandDelegate.Method,
                methodInfo => new GenericCommandCanExecuteInvoker(methodInfo));
        }

        public GenericCommandSelector GetOrAddCommandSelector(GenericCommandFilterDelegate commandDelegate)
        {
            CheckDelegate(commandDelegate);
            // Selectors are the only invokers built with a reference to this container.
            return (GenericCommandSelector) this.delegates.GetOrAdd(
                commandDelegate.Method,
                methodInfo => new GenericCommandSelector(this, methodInfo));
        }

        public void Dispose()
        {
            if (this.dispose)
                return;

            // Double-checked: the outer test skips the lock on repeated calls, the inner one stops
            // a thread that waited on the lock from disposing a second time.
            lock (this.syncObject)
            {
                if (this.dispose)
                    return;

                // Set before the cleanup, so AddElement and CheckDelegate calls from now on fail
                // while entries are being removed.
                this.dispose = true;

                // Keys are copied to an array first; TryRemove skips entries already taken by
                // RemoveElement on another thread, so each element is disposed only by whichever
                // call removed it.
                foreach (GenericCommandElement key in this.elements.Keys.ToArray())
                {
                    GenericCommandElement element;
                    if (this.elements.TryRemove(key, out element))
                        element.Dispose();
                }

                foreach (MethodInfo key in this.delegates.Keys.ToArray())
                {
                    GenericCommandInvoker invoker;
                    if (this.delegates.TryRemove(key, out invoker))
                        invoker.Dispose();
                }
            }
        }

        internal Boolean TryGetObject(out Object objectReference)
        {
            return this.reference.TryGetObject(out objectReference);
        }

        /// <summary>Проверяет, что делегат можно зарегистрировать в текущем контейнере.</summary>
        private void CheckDelegate(Delegate commandDelegate)
        {
            if (commandDelegate == null)
                throw new ArgumentNullException("commandDelegate");
            if (this.dispose)
                throw new ObjectDisposedException("GenericCommandOwner", "Данный контейнер элементов уже разрушен.");

            Object target = commandDelegate.Target;
            if (target == null)
                throw new NotSupportedException("Обработчики статических методов не поддерживаются");

            Object owner;
            // If the owner has been collected, owner is null and the comparison below fails, so
            // the delegate is rejected with ArgumentException.
            TryGetObject(out owner);
            // Compared by reference: the delegate must target this exact instance, not merely an
            // equal one.
            if (target != owner)
                throw new ArgumentException("Переданный делегат не принадлежит текущему объекту", "commandDelegate");
        }

        #endregion

        #region Nested types

        /// <summary>Слабая ссылка на объект-владелец команд.</summary>
        [DebuggerDisplay("ObjectKey({objectType})")]
        internal sealed class ObjectReference : IEquatable<ObjectReference>, IDisposable
        {
            #region Fields

            private readonly WeakReference weakReference;
            private readonly Int32 objectHashCode;
            private readonly Type objectType;
            private readonly Object syncObject;
            private volatile Boolean dispose;

            #endregion

            #region .ctor

            internal ObjectReference(Object reference)
            {
                if (reference == null)
                    throw new ArgumentNullException("reference");

                this.objectType = reference.GetType();
                // Hash taken now so the reference still works as a dictionary key after its target
                // is gone.
                this.objectHashCode = reference.GetHashCode();
                // Short weak reference (trackResurrection false): Target becomes null as soon as
                // the object is collected, before any finalization.
                this.weakReference = new WeakReference(reference, false);
                this.syncObject = new Object();
            }

            #endregion

            #region Operators

            public static Boolean operator ==(ObjectReference left, ObjectReference right)
            {
                return Equals(left, right);
            }

            public static Boolean operator !=(ObjectReference left, ObjectReference right)
            {
                return !Equals(left, right);
            }

            #endregion

            #region Properties

            public Type ObjectType
            {
                get { return this.objectType; }
            }

            public Boolean IsAlive
            {
                // Dispose only flips this flag; Target keeps returning the object while it lives.
                get { return !this.dispose && this.weakReference.IsAlive; }
            }

            public Object Target
            {
                get { return this.weakReference.Target; }
            }

            #endregion

            #region Methods

            public override Int32 GetHashCode()
            {
                return this.objectHashCode;
            }

            public override Boolean Equals(Object obj)
            {
                if (obj == null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                if (obj.GetType() != GetType())
                    return false;
                return Equals((ObjectReference) obj);
            }

            public Boolean Equals(ObjectReference other)
            {
                if (ReferenceEquals(other, null))
                    return false;
                if (ReferenceEquals(this, other))
                    return true;

                Object target = this.weakReference.Target;
                Object otherTarget = other.weakReference.Target;
                // Compares the current targets: two references to the same live object are equal,
                // and two whose targets are both collected also compare equal when their types
                // match.
                return this.objectType == other.objectType && target == otherTarget;
            }

            internal Boolean TryGetObject(out Object reference)
            {
                // Target is read first; holding it in the out value keeps the object alive, so a
                // non-null result gives IsAlive true and a null one means IsAlive is already
                // false.
                reference = this.weakReference.Target;
                return this.weakReference.IsAlive;
            }

            public void Dispose()
            {
                if (this.dispose)
                    return;

                lock (this.syncObject)
                {
                    if (this.dispose)
                        return;

                    this.dispose = true;
                }
            }

            #endregion
        }

        #endregion
    }
}
