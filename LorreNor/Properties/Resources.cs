/*
 * A static class that reads named strings from the assembly's resource set
 * "LorreNor.Properties.Resources". The shared ResourceManager is created on first use and then
 * reused by every string property. Each property asks it for the key that matches its own name, in
 * the culture held by Culture. Setting Culture once changes the language for all later reads.
 * Leaving it null lets the ResourceManager pick the current UI culture.
 */
namespace LorreNor.Properties
{
            /// <summary>
            /// This is a strongly typed accessor class for the string resources of
            /// LorreNor.Properties.Resources.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Cache for the manager; it stays null until the ResourceManager getter first runs.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Shared culture for all lookups; null until Culture is assigned.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Only the static members are used, so the constructor has no work to do.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only on the first read; later reads return the cached one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's full name in this assembly.
                    // If no resource with that name exists, the first GetString call throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorreNor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// The value is read on each property access, not once when the class loads, so a new value
        /// applies to every lookup that follows.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The same pattern holds for every property below: GetString with the property's name as
        /// the key. It returns null when the key is absent from the chosen culture and from all
        /// fallback cultures.
        /// </summary>
        internal static string CompositeStategyEventNameAlreadyAdd {
            get {
                return ResourceManager.GetString("CompositeStategyEventNameAlreadyAdd", resourceCulture);
            }
        }

        internal static string DataContextAddRangeInvalidItemMessage {
            get {
                return ResourceManager.GetString("DataContextAddRangeInvalidItemMessage", resourceCulture);
            }
        }

        internal static string DataContextAddRangeNullItemExceptionMessage {
            get {
                return ResourceManager.GetString("DataContextAddRangeNullItemExceptionMessage", resourceCulture);
            }
        }

        internal static string DC_DataContextIsDisposed {
            get {
                return ResourceManager.GetString("DC_DataContextIsDisposed", resourceCulture);
            }
        }

        internal static string DC_FullTreeSearch {
            get {
                return ResourceManager.GetString("DC_FullTreeSearch", resourceCulture);
            }
        }

        internal static string DC_KeyNotFound {
            get {
                return ResourceManager.GetString("DC_KeyNotFound", resourceCulture);
            }
        }

        internal static string DC_LocalSearch {
            get {
                return ResourceManager.GetString("DC_LocalSearch", resourceCulture);
            }
        }

        internal static string DC_ReadonlyDataContextItem {
            get {
                return ResourceManager.GetString("DC_ReadonlyDataContextItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// A default application name that a logger can read as a resource string instead of
        /// holding it as a constant.
        /// </summary>
        internal static string DistributorEventLoggerDefaultApplicationName {
            get {
                return ResourceManager.GetString("DistributorEventLoggerDefaultApplicationName", resourceCulture);
            }
        }
        
        internal static string EM_ProviderCollection_DuplicateKey {
            get {
                return ResourceManager.GetString("EM_ProviderCollection_DuplicateKey", resourceCulture);
            }
        }

        internal static string EventHandlerOverrideStrategy {
            get {
                return ResourceManager.GetString("EventHandlerOverrideStrategy", resourceCulture);
            }
        }

        /// <summary>
        /// The Exception* strings below are kept apart so that each part of an exception report can
        /// be translated on its own.
        /// </summary>
        internal static string ExceptionDetails {
            get {
                return ResourceManager.GetString("ExceptionDetails", resourceCulture);
            }
        }

        internal static string ExceptionFormatterHeader {
            get {
                return ResourceManager.GetString("ExceptionFormatterHeader", resourceCulture);
            }
        }

        internal static string ExceptionStackTraceDetails {
            get {
                return ResourceManager.GetString("ExceptionStackTraceDetails", resourceCulture);
            }
        }

        internal static string ExceptionSummary {
            get {
                return ResourceManager.GetString("ExceptionSummary", resourceCulture);
            }
        }
        
        internal static string ExceptionType {
            get {
                return ResourceManager.GetString("ExceptionType", resourceCulture);
            }
        }
        
        internal static string InnerExceptionDetails {
            get {
                return ResourceManager.GetString("InnerExceptionDetails", resourceCulture);
            }
        }

        internal static string IntrinsicPropertyError {
            get {
                return ResourceManager.GetString("IntrinsicPropertyError", resourceCulture);
            }
        }

        /// <summary>
        /// The Message_ keys are texts about applying or executing strategy chains and their pre-
        /// and post-handlers.
        /// </summary>
        internal static string Message_ApplyStrategyChain {
            get {
                return ResourceManager.GetString("Message_ApplyStrategyChain", resourceCulture);
            }
        }

        internal static string Message_ExecuteStrategyPostHandler {
            get {
                return ResourceManager.GetString("Message_ExecuteStrategyPostHandler", resourceCulture);
            }
        }

        internal static string Message_ExecuteStrategyPreHandler {
            get {
                return ResourceManager.GetString("Message_ExecuteStrategyPreHandler", resourceCulture);
            }
        }

        internal static string Message_StrategyChainExecuteException {
            get {
                return ResourceManager.GetString("Message_StrategyChainExecuteException", resourceCulture);
            }
        }

        internal static string PropertyAccessFailed {
            get {
                return ResourceManager.GetString("PropertyAccessFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, it returns a raw string; any format placeholders are filled in
        /// by the caller.
        /// </summary>
        internal static string PS_ProviderWaitToRemove {
            get {
                return ResourceManager.GetString("PS_ProviderWaitToRemove", resourceCulture);
            }
        }

        internal static string ReadonlyServiceCollectionMessage {
            get {
                return ResourceManager.GetString("ReadonlyServiceCollectionMessage", resourceCulture);
            }
        }

        /// <summary>
        /// The ReflectedPropertyToken keys hold texts for failures when a property is reached by
        /// reflection: not found, not readable, indexer, or exception.
        /// </summary>
        internal static string ReflectedPropertyTokenException {
            get {
                return ResourceManager.GetString("ReflectedPropertyTokenException", resourceCulture);
            }
        }

        internal static string ReflectedPropertyTokenIndexer {
            get {
                return ResourceManager.GetString("ReflectedPropertyTokenIndexer", resourceCulture);
            }
        }

        internal static string ReflectedPropertyTokenNotFound {
            get {
                return ResourceManager.GetString("ReflectedPropertyTokenNotFound", resourceCulture);
            }
        }

        internal static string ReflectedPropertyTokenNotReadable {
            get {
                return ResourceManager.GetString("ReflectedPropertyTokenNotReadable", resourceCulture);
            }
        }
        
        /// <summary>
        /// TextFormat_Debug and TextFormat_Default are read from resources, so they can differ by
        /// culture.
        /// </summary>
        internal static string TextFormat_Debug {
            get {
                return ResourceManager.GetString("TextFormat_Debug", resourceCulture);
            }
        }

        internal static string TextFormat_Default {
            get {
                return ResourceManager.GetString("TextFormat_Default", resourceCulture);
            }
        }
    }
}
