/*
 * Holds the typed fragment adapter and the public context structs handed to user delegates.
 * FragmentAdapter<TParent> casts the parent's building to TParent, wraps it with the parent
 * element info and fragment info in a FragmentContext, and calls the AddFragment handler. A cast
 * failure or an exception becomes a logged false. FactoryContext, BuildContext,
 * ChildBindingContext and FragmentContext are readonly structs filled once by internal
 * constructors, so only this assembly fills them and handlers get read-only property values.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System;

    internal class FragmentAdapter<TParent> : RawFragmentAdapter
    {
        private readonly AddFragmentHandler<TParent> addFragmentHandler;
        /// <summary>
        /// Only the handler delegate's hash is used; Mode takes no part in equality or hashing.
        /// </summary>
        private readonly int hashCode;

        public FragmentAdapter(AddFragmentHandler<TParent> addFragmentHandler, FragmentMode mode)
            : base(addFragmentHandler.Method, typeof(TParent), mode)
        {
            this.addFragmentHandler = addFragmentHandler;
            hashCode = addFragmentHandler.GetHashCode();
        }

        public override bool TryCallFragmentHandler(object building,
                                                    Fragment fragment,
                                                    ElementInfo parentElement,
                                                    ParserLoggerContainer logger,
                                                    string configurationFilePath)
        {
            TParent buildingTyped = default;

            // A building of the wrong type is a Critical internal error, written to the given
            // logger.
            if (building is TParent typedBuilding)
            {
                buildingTyped = typedBuilding;
            }
            else
            {
                logger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Тип объекта-родителя '{building.GetType().FullName}' не может быть приведён к типу '{ParentType.FullName}'");

                return false;
            }

            var context = new FragmentContext<TParent>(parentElement, fragment.FragmentInfo, buildingTyped, logger, configurationFilePath);

            // Returns true only when the handler completes; an exception is logged as Error with
            // the exception attached and yields false.
            try
            {
                addFragmentHandler(context);

                return true;
            }
            catch (Exception exception)
            {
                logger.LogError(
                    "Ошибка при выполнении AddFragment. " +
                    $"Тип родителя: '{typeof(TParent).FullName}.", exception);

                return false;
            }
        }

        public override bool Equals(RawFragmentAdapter other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equal when the other adapter has the same TParent and its handler has the same
            // target object and method.
            return
                other is FragmentAdapter<TParent> typed
                && addFragmentHandler.Target == typed.addFragmentHandler.Target
                && addFragmentHandler.Method == typed.addFragmentHandler.Method;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }

    public readonly struct FactoryContext<TParent, TFactory>
    {
        internal FactoryContext(TParent parent, ElementContext context,
                                  IXmlLoaderParserLogger logger,
                                  string configurationFilePath)
        {
            Parent = parent;
            Logger = logger;
            // Element info and inner XML are read from the context at construction, so a later
            // change to the context's InnerXml is not seen by this struct.
            Element = context.ElementInfo;
            InnerXml = context.InnerXml;
            ConfigurationFilePath = configurationFilePath;
        }

        public ElementInfo Element { get; }

        public TParent Parent { get; }

        public string InnerXml { get; }

        public IXmlLoaderParserLogger Logger { get; }

        public string ConfigurationFilePath { get; }
    }

    /// <summary>
    /// Carries the building from the factory step in place of the parent.
    /// </summary>
    public readonly struct BuildContext<TBuilding>
    {
        internal BuildContext(TBuilding building, ElementContext context,
                               IXmlLoaderParserLogger logger,
                               string configurationFilePath)
        {
            Building = building;
            Logger = logger;
            Element = context.ElementInfo;
            InnerXml = context.InnerXml;
            ConfigurationFilePath = configurationFilePath;
        }

        public ElementInfo Element { get; }

        public TBuilding Building { get; }

        public string InnerXml { get; }

        public IXmlLoaderParserLogger Logger { get; }

        public string ConfigurationFilePath { get; }
    }

    /// <summary>
    /// Gives an AddElement handler both sides at once: the parent's building and the child's
    /// element, each with its ElementInfo and its own logger.
    /// </summary>
    public readonly struct ChildBindingContext<TParentBuilding, TChildElement>
    {
        internal ChildBindingContext(ElementInfo parentElement,
                                     ElementInfo childElement,
                                     TParentBuilding parent,
                                     TChildElement child,
                                     IXmlLoaderParserLogger parentLogger,
                                     IXmlLoaderParserLogger childLogger,
                                     string configurationFilePath)
        {
            ParentElement = parentElement;
            ChildElement = childElement;
            Parent = parent;
            Child = child;
            ParentLogger = parentLogger;
            ChildLogger = childLogger;
            ConfigurationFilePath = configurationFilePath;
        }

        public ElementInfo ParentElement { get; }

        public ElementInfo ChildElement { get; }

        public TParentBuilding Parent { get; }

        public TChildElement Child { get; }

        public IXmlLoaderParserLogger ParentLogger { get; }

        public IXmlLoaderParserLogger ChildLogger { get; }

        public string ConfigurationFilePath { get; }
    }

    /// <summary>
    /// FragmentInfo is copied in as a struct, so its mode, name, body and source position travel
    /// with the context.
    /// </summary>
    public readonly struct FragmentContext<TParentBuilding>
    {
        internal FragmentContext(ElementInfo parentElement,
                                 FragmentInfo fragmentInfo,
                                 TParentBuilding parent,
                                 IXmlLoaderParserLogger logger,
                                 string configurationFilePath)
        {
            ParentElement = parentElement;
            FragmentInfo = fragmentInfo;
            Parent = parent;
            Logger = logger;
            ConfigurationFilePath = configurationFilePath;
        }

        public ElementInfo ParentElement { get; }

        public FragmentInfo FragmentInfo { get; }

        public TParentBuilding Parent { get; }

        public IXmlLoaderParserLogger Logger { get; }

        public string ConfigurationFilePath { get; }
    }
}
