/*
 * Wraps a typed AddElementHandler so the loader can attach a finished child object to its parent's
 * building without knowing either type at compile time. The non-generic base exposes the types,
 * child name, query and handler method for inspection. The generic class checks the parent
 * builder's building and the child builder's element, casts them to TParent and TChild, and calls
 * the handler with a ChildBindingContext. Every failure is written to the child's logger and
 * reported as false instead of being thrown. Equality and the cached hash code let two adapters
 * over the same handler, child name and query compare equal.
 */
using System;
using System.Reflection;

namespace LanneTra.Configuration.FileLoader
{
    internal abstract class ChildHandlerAdapter : IEquatable<ChildHandlerAdapter>
    {
        public abstract Type ParentType { get; }

        public abstract Type ChildType { get; }

        public abstract string ChildName { get; }

        public abstract XmlLoaderQuery Query { get; }

        public abstract MethodInfo HandlerMethodInfo { get; }

        /// <summary>
        /// Both loggers are handed to the handler, but this adapter's own failures always go to
        /// childLogger.
        /// </summary>
        public abstract bool TryAddElement(ElementBuilder childElementBuilder,
                                           ElementBuilder parentElementBuilder,
                                           ParserLoggerContainer parentLogger,
                                           ParserLoggerContainer childLogger,
                                           string configurationFilePath);

        public abstract bool Equals(ChildHandlerAdapter other);
    }

    /// <summary>
    /// TParent is the type the parent's building must have, and TChild is the type the child's
    /// element must have.
    /// </summary>
    internal class ChildHandlerAdapter<TParent, TChild> : ChildHandlerAdapter
    {
        private readonly AddElementHandler<TParent, TChild> addElementHandler;
        private readonly string childName;
        private readonly XmlLoaderQuery query;

        private readonly Type parentType;
        private readonly Type childType;
        /// <summary>
        /// Computed once in the constructor from the handler, child name and query; these fields
        /// are readonly, so the value stays consistent with Equals.
        /// </summary>
        private readonly int hashCode;

        public ChildHandlerAdapter(AddElementHandler<TParent, TChild> addElementHandler,
                                   string childName, XmlLoaderQuery query)
        {
            this.addElementHandler = addElementHandler;
            this.childName = childName;
            this.query = query;

            parentType = typeof(TParent);
            childType = typeof(TChild);

            // Mixes the hashes with multiply-by-397 and XOR: with handler hash h, name hash n and
            // query hash q the result is ((h*397)^n)*397^q, wrapping on overflow in C#'s default
            // unchecked context; a null handler or childName throws here.
            hashCode = addElementHandler.GetHashCode();
            hashCode = (hashCode * 397) ^ childName.GetHashCode();
            hashCode = (hashCode * 397) ^ query.GetHashCode();
        }

        public override Type ParentType
        {
            get { return parentType; }
        }

        public override Type ChildType
        {
            get { return childType; }
        }

        public override string ChildName
        {
            get { return childName; }
        }

        public override XmlLoaderQuery Query
        {
            get { return query; }
        }

        public override MethodInfo HandlerMethodInfo
        {
            get { return addElementHandler.Method; }
        }

        public override bool TryAddElement(ElementBuilder childElementBuilder,
                                           ElementBuilder parentElementBuilder,
                                           ParserLoggerContainer parentLogger,
                                           ParserLoggerContainer childLogger,
                                           string configurationFilePath)
        {
            // The parent side uses the builder's building (the factory result) while the child
            // side uses the builder's element (the build result), so the child is attached to the
            // parent's intermediate building, not to its finished element.
            object parentBuilding = parentElementBuilder.GetBuilding();
            object element = childElementBuilder.GetElement();
            TParent parent = default;
            TChild child = default;

            // A null on either side ends the call with a Critical message naming the factory or
            // build method, before any cast is tried.
            if (parentBuilding == null)
            {
                var methodInfo = parentElementBuilder.Factory.FactoryMethodInfo;

                childLogger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Объект родителя, созданный с помощью фабрики '{methodInfo.DeclaringType?.FullName}.{methodInfo.Name}' равен null.");

                return false;
            }

            if (element == null)
            {
                var methodInfo = parentElementBuilder.Factory.BuildMethodInfo;

                childLogger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Объект дочернего элемента, созданный с помощью построителя '{methodInfo.DeclaringType?.FullName}.{methodInfo.Name}' равен null.");

                return false;
            }

            // Type mismatches are also Critical, and the message names the actual runtime type
            // next to the expected ParentType or ChildType.
            if (parentBuilding is TParent typedParent)
            {
                parent = typedParent;
            }
            else
            {
                childLogger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Тип объекта-родителя '{parentBuilding.GetType().FullName}' не может быть приведён к типу '{ParentType.FullName}'");

                return false;
            }

            if (element is TChild typedChild)
            {
                child = typedChild;
            }
            else
            {
                childLogger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Тип дочернего элемента '{element.GetType().FullName}' не может быть приведён к типу '{ChildType.FullName}'.");

                return false;
            }

            // Both ElementInfo values come from the builders' contexts, so the handler sees the
            // names and attributes of both elements alongside the typed objects.
            var childBindingContext =
                new ChildBindingContext<TParent, TChild>(parentElementBuilder.Context.ElementInfo,
                                                         childElementBuilder.Context.ElementInfo,
                                                         parent,
                                                         child,
                                                         parentLogger,
                                                         childLogger,
                                                         configurationFilePath);

            // An exception from the handler is caught and logged as Error on the child's logger
            // with the exception attached; the method then returns false and nothing is rethrown.
            try
            {
                addElementHandler(childBindingContext);

                return true;
            }
            catch (Exception exception)
            {
                childLogger.LogError(
                    "Ошибка при выполнении AddElement для родителя с типом: " +
                    $"'{typeof(TParent).FullName}.", exception);

                return false;
            }
        }

        /// <summary>
        /// Null and same-reference checks come first; otherwise equality needs the same generic
        /// arguments, the same handler target and method, an ordinally equal child name and an
        /// equal query.
        /// </summary>
        public override bool Equals(ChildHandlerAdapter other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Comparing Target and Method instead of the delegate instances makes two separately
            // created delegates over the same object and method count as equal.
            return
                other is ChildHandlerAdapter<TParent, TChild> child
                && addElementHandler.Target == child.addElementHandler.Target
                && addElementHandler.Method == child.addElementHandler.Method
                && string.Equals(childName, child.childName, StringComparison.Ordinal)
                && query.Equals(child.query);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }
}
