/*
 * Process-wide singleton that adds configured stress to named methods. Start loads an XML file,
 * and a thread-pool loop then rechecks it about once a second until the token is cancelled. Each
 * reload turns chain definitions and method entries into a new dictionary that replaces the
 * configurations field. Emulate looks up the method name, counts the call and lets the method's
 * selector pick a chain, whose strategies run on the caller's thread. Call counters live in a
 * separate map that survives reloads and Stop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace LorreNor.StressEmulator {
    public sealed class StressEmulatorService {
        private const int Stopped = 0;
        private const int Started = 1;

        /// <summary>
        /// The only instance; the constructor is private.
        /// </summary>
        public static StressEmulatorService Instance { get; } = new StressEmulatorService();

        /// <summary>
        /// True when the last load produced at least one method name. A missing file, a null root
        /// or a file without a methods element yields an empty dictionary and therefore false.
        /// </summary>
        public bool IsEnabled {
            get { return configurations.Count > 0; }
        }

        private string configPath;
        private LogMessageHandler logAction;
        private CancellationToken cancellationToken;
        /// <summary>
        /// Only ever replaced, never mutated: loaders build a new dictionary and assign it, so
        /// Emulate sees either the old map or the new one. Method names match case-insensitively.
        /// </summary>
        private Dictionary<string, MethodMapExecution> configurations = new Dictionary<string, MethodMapExecution>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Call counters keyed by method name, case-insensitively. They are kept across reloads and
        /// Stop, so a method's count continues when it becomes configured or is reconfigured.
        /// </summary>
        private readonly ConcurrentDictionary<string, CallMethodHistory> callMethodHistories = new ConcurrentDictionary<string, CallMethodHistory>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// UTC write time of the last file parsed. Start resets it to MinValue so that the first
        /// load always parses.
        /// </summary>
        private DateTime fileModifiedDateTime;
        private readonly string appRoot;
        /// <summary>
        /// Set to Started by Start, and to Stopped by Stop or when the polling loop exits.
        /// </summary>
        private int workingStatus;

        /// <summary>
        /// Until Start runs, the token is already cancelled and log messages go to the debug
        /// writer.
        /// </summary>
        private StressEmulatorService() {
            cancellationToken = new CancellationToken(true);
            appRoot = AppContext.BaseDirectory;
            logAction = DefaultWriteLogMessage;
        }

        /// <summary>
        /// Ignores the category. Debug.WriteLine produces output only in builds compiled with
        /// DEBUG.
        /// </summary>
        private static void DefaultWriteLogMessage(TraceEventType eventType, string category, string message) {
            Debug.WriteLine(string.Format("[{0}] {1}", eventType, message));
        }

        /// <summary>
        /// The first load runs synchronously, so its exceptions, such as malformed XML, reach the
        /// caller, and the status and polling loop are then never set up. A null log handler falls
        /// back to the debug writer.
        /// </summary>
        public void Start(string newConfigPath, CancellationToken newCancellationToken, LogMessageHandler newLogAction = null) {
            if (string.IsNullOrEmpty(newConfigPath))
                throw new ArgumentException("Не передан путь размещения файла конфигурации", nameof(newConfigPath));

            configPath = newConfigPath;
            cancellationToken = newCancellationToken;
            logAction = newLogAction ?? DefaultWriteLogMessage;
            // Forces LoadConfig to parse even when the file is unchanged since an earlier Start.
            fileModifiedDateTime = DateTime.MinValue;

            LoadConfig(true);

            Interlocked.Exchange(ref workingStatus, Started);
            ThreadPool.QueueUserWorkItem(ReadConfigFile);
        }

        /// <summary>
        /// The polling loop re-reads the token field on every check, so swapping in a cancelled
        /// token makes it exit at its next check. Call counters are left intact.
        /// </summary>
        public void Stop() {
            Interlocked.Exchange(ref workingStatus, Stopped);
            cancellationToken = new CancellationToken(true);
            configurations = new Dictionary<string, MethodMapExecution>();
        }

        /// <summary>
        /// Configured names get the next call index and run whatever chain their selector picks for
        /// it; other names are only counted. Both paths share one counter per name. With iteration
        /// rate 3, a method called twice before being configured reaches index 3 on its first
        /// configured call and fires.
        /// </summary>
        public void Emulate(string methodName, string activityKey) {
            // The field is read once, so a reload during this call does not change which
            // configuration it uses.
            if (configurations.TryGetValue(methodName, out var methodConfiguration)) {
                var history = methodConfiguration.CallMethodHistory;
                var callIndex = history.RegisterCall();
                methodConfiguration.Execute(methodName, activityKey, callIndex);
            }
            else {
                // если для метода нет конфигурации, то просто считаем количество вызовов
                var history = callMethodHistories.GetOrAdd(methodName, name => new CallMethodHistory(name));
                history.RegisterCall();
            }
        }

        /// <summary>
        /// Polling loop on a thread-pool thread. Any exception that escapes ends the loop, and the
        /// status becomes Stopped either way.
        /// </summary>
        private void ReadConfigFile(object state) {
            try {
                // Kept across iterations so LoadConfigSafe can tell the first pass from later
                // ones.
                var lastCallTime = DateTime.MinValue;

                // WaitOne returns true once the token is cancelled, and false after 1000 ms
                // otherwise, so the file is rechecked roughly every second.
                while (!cancellationToken.WaitHandle.WaitOne(1000)) {
                    LoadConfigSafe(ref lastCallTime);
                }
            }
            catch (Exception) {
                // нет необходимости ловить исключение
            }
            finally {
                Interlocked.Exchange(ref workingStatus, Stopped);
            }
        }

        private void LoadConfigSafe(ref DateTime lastReadTime) {
            // On the first pass lastReadTime is still MinValue, so the pass logs its start and end
            // and passes true to LoadConfig, which then also reports a missing file.
            var isWriteToLog = DateTime.Equals(lastReadTime, DateTime.MinValue) || (lastReadTime - DateTime.Now).TotalSeconds > 60;
            lastReadTime = DateTime.Now;

            // Every load error is caught and only its message is logged. A file that fails to
            // parse leaves the previous configurations in place, and the loop keeps running.
            try {
                if (isWriteToLog)
                    LogMessage(TraceEventType.Information, "Start-ReadConfigFile", "Начало загрузки конфигурации");
                LoadConfig(isWriteToLog);
            }
            catch (Exception ex) {
                LogMessage(TraceEventType.Information, "ReadConfigFile", ex.Message);
            }
            finally {
                if (isWriteToLog)
                    LogMessage(TraceEventType.Information, "End-ReadConfigFile", "Конец загрузки конфигурации");
            }
        }

        /// <summary>
        /// Matches the LogMessageHandler shape, so it is also handed to strategies; it forwards to
        /// whatever handler Start installed.
        /// </summary>
        private void LogMessage(TraceEventType eventType, string category, string message) {
            logAction(eventType, category, message);
        }

        /// <summary>
        /// Cheap when the file is unchanged: only its existence and write time are checked.
        /// Otherwise it collects strategy types, reads chain definitions and builds the method
        /// dictionary, which is assigned at the end.
        /// </summary>
        private void LoadConfig(bool isWriteToLog) {
            var configFile = new FileInfo(configPath);

            if (!configFile.Exists) {
                if (isWriteToLog)
                    logAction(TraceEventType.Information, "ReadConfigFile", "Файл конфигурации " + configPath + " не существует");

                // Cleared even when not logging, so deleting the file turns emulation off at the
                // next poll.
                configurations = new Dictionary<string, MethodMapExecution>();
                return;
            }

            if (configFile.LastWriteTimeUtc <= fileModifiedDateTime) {
                // этот метод вызывается из другого потока и может вызываться часто, 
                // поэтому проверяем дату обновления файла, если он не обновился 
                // то нет необходимости в перезагрузке конфигурации
                return;
            }

            // Recorded before parsing, so a file that fails to parse is not retried until its
            // write time changes.
            fileModifiedDateTime = configFile.LastWriteTimeUtc;

            // DTDs are ignored and no resolver is set, so external entities are not fetched.
            // SetLineInfo keeps element positions for the log messages below.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XDocument settingsDocument;
            using (var reader = XmlReader.Create(configFile.FullName, readerSettings))
                settingsDocument = XDocument.Load(reader, LoadOptions.SetLineInfo);
            var rootNode = settingsDocument.Root;

            if (rootNode == null) {
                LogMessage(TraceEventType.Information, "ReadConfigFile", "Файл конфигурации " + configPath + " пустой");

                configurations = new Dictionary<string, MethodMapExecution>();
                return;
            }

            // Searches all descendants, not just direct children. It takes the first chains and
            // the first methods element in document order, stops once both are found, and compares
            // by local name only.
            var descendants = rootNode.Descendants();
            XElement chainsRootNode = null;
            XElement methodsRootNode = null;

            foreach (var element in descendants) {
                if (string.Equals(element.Name.LocalName, ConfigurationNames.ChainsElement)) {
                    chainsRootNode = element;

                    if (methodsRootNode != null)
                        break;
                }
                else if (string.Equals(element.Name.LocalName, ConfigurationNames.MethodsElement)) {
                    methodsRootNode = element;

                    if (chainsRootNode != null)
                        break;
                }
            }

            // Stays empty when there is no chains element; chain references by name then find
            // nothing.
            var chainDefinitions = new Dictionary<string, ChainDefinition>();

            // A file that has chains but no methods clears configurations without reading the
            // chains.
            if (methodsRootNode == null) {
                LogMessage(TraceEventType.Information, "ReadConfigFile", "Файл конфигурации " + configPath + " не содержит методов");

                configurations = new Dictionary<string, MethodMapExecution>();
                return;
            }

            var strategyTypes = new Dictionary<string, Type>();
            // Built-in strategies are registered first, so a type in an external assembly that
            // uses the same strategy name replaces them.
            FillStrategyTypes(strategyTypes, typeof(SleepStressStrategy), typeof(ThrowExceptionStrategy));

            var assemblyModules = rootNode.Attribute(ConfigurationNames.AssemblyModulesAttribute);

            if (assemblyModules != null && !string.IsNullOrEmpty(assemblyModules.Value)) {
                // Comma-separated paths, each trimmed and combined with the application base
                // directory; Path.Combine returns a rooted path unchanged. A missing file or a
                // load or GetTypes error is logged and skips only that assembly.
                var paths = assemblyModules.Value.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);

                foreach (var path in paths) {
                    var fullName = path;
                    try {
                        fullName = Path.Combine(appRoot, path.Trim());
                        var assemblyModulePath = new FileInfo(fullName);

                        if (!assemblyModulePath.Exists) {
                            LogMessage(TraceEventType.Information, "ReadConfigFile", "Сборка " + path + " с стратегиями не существует");
                            continue;
                        }

                        var assembly = Assembly.LoadFrom(assemblyModulePath.FullName);
                        var types = assembly.GetTypes();

                        FillStrategyTypes(strategyTypes, types);
                    }
                    catch (Exception ex) {
                        LogMessage(TraceEventType.Information, "ReadConfigFile", $"Ошибка {ex} загрузки сборки: [{fullName}].");
                    }
                }
            }

            if (chainsRootNode != null) {
                // Strategy types must be complete before this step, because chain definitions
                // resolve names against them.
                chainDefinitions = DeterminateChainDefinitions(strategyTypes, chainsRootNode);
            }

            // Assigned in one step. If GetConfigurations throws, for example on a method name
            // listed twice, the previous dictionary stays.
            configurations = GetConfigurations(strategyTypes, methodsRootNode, chainDefinitions);
        }

        /// <summary>
        /// Registers each concrete IStressStrategy type that carries a StressStrategyAttribute,
        /// under the attribute's name. A later type with an already registered name overwrites the
        /// earlier one. Names are matched case-sensitively.
        /// </summary>
        private static void FillStrategyTypes(Dictionary<string, Type> strategyTypes, params Type[] types) {
            foreach (var type in types) {
                if (type.IsAbstract || type.IsInterface || !typeof(IStressStrategy).IsAssignableFrom(type))
                    continue;

                // With inherit set to true, an attribute declared on a base class also counts.
                var attributes = type.GetCustomAttributes(typeof(StressStrategyAttribute), true);
                if (attributes.Length == 0)
                    continue;

                var attributeInstance = (StressStrategyAttribute) attributes[0];
                var strategyType = attributeInstance.Name;

                strategyTypes[strategyType] = type;
            }
        }

        /// <summary>
        /// Reads each chainDefinition child of chains into a named list of strategy definitions.
        /// Elements without a usable name are logged and skipped. Strategies with an unknown name
        /// are logged and left out, so a definition can end up empty.
        /// </summary>
        private Dictionary<string, ChainDefinition> DeterminateChainDefinitions(Dictionary<string, Type> strategyTypes, XElement rootNode) {
            var chainDefinitions = new Dictionary<string, ChainDefinition>();

            foreach (var node in rootNode.Elements(ConfigurationNames.ChainDefinitionElement)) {
                var nameAttribute = node.Attribute(ConfigurationNames.NameAttribute);

                if (nameAttribute == null) {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} отсутствует атрибут {1}. Строка номер {2} позиция {3} в файле конфигурации", node.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(node), GetXElementLinePosition(node)));
                    continue;
                }

                var chainName = nameAttribute.Value;

                if (string.IsNullOrEmpty(chainName)) {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибута {1} не задано. Строка номер {2} позиция {3} в файле конфигурации", node.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(node), GetXElementLinePosition(node)));
                    continue;
                }

                var strategyDefinitions = new List<StrategyDefinition>();

                foreach (var innerNode in node.Elements(ConfigurationNames.StrategyElement)) {
                    var innerNameAttribute = innerNode.Attribute(ConfigurationNames.NameAttribute);

                    if (innerNameAttribute == null) {
                        LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} отсутствует атрибут {1}. Строка номер {2} позиция {3} в файле конфигурации", innerNode.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(innerNode), GetXElementLinePosition(innerNode)));
                        continue;
                    }

                    var strategyType = innerNameAttribute.Value;

                    if (string.IsNullOrEmpty(strategyType)) {
                        LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибута {1} не задано. Строка номер {2} позиция {3} в файле конфигурации", innerNode.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(innerNode), GetXElementLinePosition(innerNode)));
                        continue;
                    }

                    if (!strategyTypes.TryGetValue(strategyType, out var strategyClassType)) {
                        LogMessage(TraceEventType.Information, "ReadConfigFile", $"Стратегия c именем \"{strategyType}\" не найдена. Строка номер {GetXElementLineNumber(innerNode)} позиция {GetXElementLinePosition(innerNode)} в файле конфигурации");
                        continue;
                    }

                    var innerAttributes = innerNode.Attributes();
                    var innerParamsConfiguration = new Dictionary<string, string>();

                    // Every attribute except name becomes a parameter keyed by local name. Unlike
                    // inline strategies, these get no System:: keys.
                    foreach (var attribute in innerAttributes) {
                        if (string.Equals(attribute.Name.LocalName, ConfigurationNames.NameAttribute))
                            continue;

                        innerParamsConfiguration.Add(attribute.Name.LocalName, attribute.Value);
                    }

                    var strategyDefinition = new StrategyDefinition(strategyClassType, innerParamsConfiguration);
                    strategyDefinitions.Add(strategyDefinition);
                }

                var chainDefinition = new ChainDefinition(chainName, strategyDefinitions);
                // Add throws on a repeated chain name, compared case-sensitively, and that aborts
                // the whole load.
                chainDefinitions.Add(chainName, chainDefinition);
            }

            return chainDefinitions;
        }

        /// <summary>
        /// Turns each method element into one selector shared by all the comma-separated names in
        /// its name attribute. Each chain element needs an integer rate. With a name attribute, its
        /// strategies come from the matching chain definition; otherwise they come from its
        /// strategy children. Strategies whose TryInitialize returns false or that throw are left
        /// out, but the chain is still added, possibly with no strategies.
        /// </summary>
        private Dictionary<string, MethodMapExecution> GetConfigurations(Dictionary<string, Type> strategyTypes, XElement rootNode, Dictionary<string, ChainDefinition> chainDefinitions) {
            var methodsConfiguration = new Dictionary<string, MethodMapExecution>(StringComparer.OrdinalIgnoreCase);

            foreach (var node in rootNode.Elements(ConfigurationNames.MethodElement)) {
                var nameAttribute = node.Attribute(ConfigurationNames.NameAttribute);
                var nodeName = node.Name;

                if (nameAttribute == null) {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} отсутствует атрибут {1}. Строка номер {2} позиция {3} в файле конфигурации", nodeName, ConfigurationNames.NameAttribute, GetXElementLineNumber(node), GetXElementLinePosition(node)));
                    continue;
                }

                var methodName = nameAttribute.Value;

                if (string.IsNullOrEmpty(methodName)) {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибута {1} не задано. Строка номер {2} позиция {3} в файле конфигурации", nodeName, ConfigurationNames.NameAttribute, GetXElementLineNumber(node), GetXElementLinePosition(node)));
                    continue;
                }

                // "A, B,,C" yields A, B and C: empty entries are dropped and each name is trimmed.
                // These names go to every strategy's TryInitialize, and each becomes a dictionary
                // key.
                var methodNames = methodName.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim()).ToArray();

                var triggerAttribute = node.Attribute(ConfigurationNames.TriggerAttribute);

                if (triggerAttribute == null) {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} отсутствует атрибут {1}. Строка номер {2} позиция {3} в файле конфигурации", nodeName, ConfigurationNames.TriggerAttribute, GetXElementLineNumber(node), GetXElementLinePosition(node)));
                    continue;
                }

                var triggerType = triggerAttribute.Value;

                if (string.IsNullOrEmpty(triggerType)) {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибута {1} не задано. Строка номер {2} позиция {3} в файле конфигурации", nodeName, ConfigurationNames.TriggerAttribute, GetXElementLineNumber(node), GetXElementLinePosition(node)));
                    continue;
                }

                var chains = new List<Chain>();

                // Under iteration the rate divides the call index; under weight it is a relative
                // weight. A chain with a missing or non-integer rate is logged and skipped, and
                // the remaining chains keep their order.
                foreach (var innerNode in node.Elements(ConfigurationNames.ChainElement)) {
                    var rateAttribute = innerNode.Attribute(ConfigurationNames.RateAttribute);

                    if (rateAttribute == null) {
                        LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} отсутствует атрибут {1}. Строка номер {2} позиция {3} в файле конфигурации", innerNode.Name, ConfigurationNames.RateAttribute, GetXElementLineNumber(innerNode), GetXElementLinePosition(innerNode)));
                        continue;
                    }

                    var rateValue = rateAttribute.Value;

                    if (!int.TryParse(rateValue, out var rate)) {
                        LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибут {1} не является числом. Строка номер {2} позиция {3} в файле конфигурации", innerNode.Name, ConfigurationNames.RateAttribute, GetXElementLineNumber(innerNode), GetXElementLinePosition(innerNode)));
                        continue;
                    }

                    var configurationChain = new Chain(rate);

                    var chainNameAttribute = innerNode.Attribute(ConfigurationNames.NameAttribute);
                    // A name refers to a chain definition, and inline strategy children are then
                    // ignored. An unknown name leaves this chain with no strategies.
                    if (chainNameAttribute != null) {
                        var innerNodeStrategyType = chainNameAttribute.Value;

                        if (string.IsNullOrEmpty(innerNodeStrategyType)) {
                            LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибута {1} не задано. Строка номер {2} позиция {3} в файле конфигурации", innerNode.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(innerNode), GetXElementLinePosition(innerNode)));
                            continue;
                        }

                        if (chainDefinitions.TryGetValue(innerNodeStrategyType, out var chainDefinition)) {
                            var strategiesDefinition = chainDefinition.StrategiesDefinition;

                            for (var i = 0; i < strategiesDefinition.Count; i++) {
                                var strategyDefinition = strategiesDefinition[i];

                                try {
                                    // A new instance is created for each chain element, so methods
                                    // that reference the same definition do not share strategy
                                    // objects. They do receive the same parameter dictionary
                                    // object.
                                    var innerStrategyInstance = (IStressStrategy) Activator.CreateInstance(strategyDefinition.Type);
                                    if (innerStrategyInstance.TryInitialize(methodNames, strategyDefinition.ParamsConfiguration, LogMessage)) {
                                        configurationChain.Strategies.Add(innerStrategyInstance);
                                    }
                                }
                                catch (Exception ex) {
                                    LogMessage(TraceEventType.Information, "ReadConfigFile", $"При создании стратегии {strategyDefinition.Type.AssemblyQualifiedName} возникло исключение {ex}. Строка номер {GetXElementLineNumber(innerNode)} позиция {GetXElementLinePosition(innerNode)} в файле конфигурации");
                                }
                            }
                        }
                    }
                    else {
                        foreach (var innerStrategy in innerNode.Elements(ConfigurationNames.StrategyElement)) {
                            var strategyAttribute = innerStrategy.Attribute(ConfigurationNames.NameAttribute);

                            if (strategyAttribute == null) {
                                LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} отсутствует атрибут {1}. Строка номер {2} позиция {3} в файле конфигурации", innerStrategy.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(innerStrategy), GetXElementLinePosition(innerStrategy)));
                                continue;
                            }

                            var innerNodeStrategyType = strategyAttribute.Value;

                            if (string.IsNullOrEmpty(innerNodeStrategyType)) {
                                LogMessage(TraceEventType.Information, "ReadConfigFile", string.Format("У элемента {0} значение атрибута {1} не задано. Строка номер {2} позиция {3} в файле конфигурации", innerStrategy.Name, ConfigurationNames.NameAttribute, GetXElementLineNumber(innerStrategy), GetXElementLinePosition(innerStrategy)));
                                continue;
                            }

                            if (!strategyTypes.TryGetValue(innerNodeStrategyType, out var strategyClassType)) {
                                LogMessage(TraceEventType.Information, "ReadConfigFile", $"Стратегия c именем \"{innerNodeStrategyType}\" не найдена. Строка номер {GetXElementLineNumber(innerStrategy)} позиция {GetXElementLinePosition(innerStrategy)} в файле конфигурации");
                                continue;
                            }

                            // Inline strategies also get System:: keys holding the strategy name,
                            // the element's line and position, and the method element's raw name
                            // attribute, which may list several names.
                            var innerParamsConfiguration = new Dictionary<string, string> {
                                {"System::StrategyName", innerNodeStrategyType},
                                {"System::LineNumber", GetXElementLineNumber(innerStrategy).ToString()},
                                {"System::LinePosition", GetXElementLinePosition(innerStrategy).ToString()},
                                {"System::MethodName", methodName}
                            };

                            var innerAttributes = innerStrategy.Attributes();

                            foreach (var attribute in innerAttributes) {
                                if (string.Equals(attribute.Name.LocalName, ConfigurationNames.NameAttribute))
                                    continue;

                                innerParamsConfiguration.Add(attribute.Name.LocalName, attribute.Value);
                            }

                            try {
                                var innerStrategyInstance = (IStressStrategy) Activator.CreateInstance(strategyClassType);
                                if (innerStrategyInstance.TryInitialize(methodNames, innerParamsConfiguration, LogMessage)) {
                                    configurationChain.Strategies.Add(innerStrategyInstance);
                                }
                            }
                            catch (Exception ex) {
                                LogMessage(TraceEventType.Information, "ReadConfigFile", ex.Message);
                            }
                        }
                    }

                    chains.Add(configurationChain);
                }

                IMapChainSelection selectorEngine;

                // Trigger values match case-sensitively. Any other value drops the whole method
                // element after its chains were built.
                if (string.Equals(triggerType, ConfigurationNames.WeightTriggerValue)) {
                    // Built once per method element, so all its names share the same chains and
                    // strategy instances, and under weight the same random generator; each name
                    // keeps its own call counter.
                    selectorEngine = new ProbabilityAlgorithmSelection(chains);
                }
                else if (string.Equals(triggerType, ConfigurationNames.IterationTriggerValue)) {
                    selectorEngine = new IterationAlgorithmSelection(chains);
                }
                else {
                    LogMessage(TraceEventType.Information, "ReadConfigFile", "Значение \"" + triggerType + "\" атрибута " + ConfigurationNames.TriggerAttribute + " недопустимо");
                    continue;
                }

                foreach (var methodNameSplit in methodNames) {
                    // Reuses the counter left by earlier counting-only calls or earlier loads, so
                    // call indexes continue across reloads.
                    var callMethodHistory = callMethodHistories.GetOrAdd(methodNameSplit, new CallMethodHistory(methodNameSplit));
                    var methodMapExecution = new MethodMapExecution(callMethodHistory, selectorEngine);

                    // The key comes from the counter, which may have been created under a
                    // differently cased spelling; lookups are case-insensitive either way. A
                    // repeated name throws and aborts the load.
                    methodsConfiguration.Add(callMethodHistory.MethodName, methodMapExecution);
                }
            }

            return methodsConfiguration;
        } 

        /// <summary>
        /// Returns -1 when the element has no line info. Elements loaded here carry it because of
        /// SetLineInfo.
        /// </summary>
        private static int GetXElementLineNumber(XElement element) {
            return ((IXmlLineInfo) element).HasLineInfo() ? ((IXmlLineInfo) element).LineNumber : -1;
        }

        private static int GetXElementLinePosition(XElement element) {
            return ((IXmlLineInfo) element).HasLineInfo() ? ((IXmlLineInfo) element).LinePosition : -1;
        }
    }
}
