/*
 * Keeps management commands by name in an ordinal dictionary under a lock and runs them against an
 * XML context. TryExecuteCommand uses the context it is given, or else the output of the last
 * successful run. Prepared commands get the items that TryParseContext reads from the context, and
 * their output items are written back by TryMadeContext. Other commands receive the XElement
 * itself. A successful run with a non-null output replaces Context, so a later call without a
 * context continues from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LorreNor.Management;

namespace Shell
{
    /// <summary>
    /// Сервис управления программой хоста: реестр команд по имени и их выполнение в XML-контексте.
    /// Контекст - элемент <c>context</c> с элементами <c>item name="..." type="..."</c>; значения простых типов
    /// (<see cref="SupportedContextTypes"/>) записываются текстом в инвариантной культуре.
    /// Подготовленные команды (<see cref="IPreparedManagementCommand"/>) получают разобранный контекст.
    /// </summary>
    internal sealed class HostManagementService : IManagementService
    {
        private readonly Dictionary<string, IManagementCommand> commands = new Dictionary<string, IManagementCommand>(StringComparer.Ordinal);

        /// <summary>
        /// Parsing matches these types by FullName and writing needs an exact runtime type, so a
        /// value of any other type, such as a byte, fails to serialize.
        /// </summary>
        public IList<Type> SupportedContextTypes { get; } = new List<Type>
        {
            typeof(string), typeof(bool), typeof(int), typeof(long), typeof(double), typeof(decimal), typeof(DateTime), typeof(Guid),
        }.AsReadOnly();

        /// <summary>
        /// Starts as an empty context element.
        /// </summary>
        public XElement Context { get; private set; } = new XElement("context");

        public bool TryExecuteCommand(string commandName, XElement context, out XElement outContext)
        {
            outContext = null;
            IManagementCommand command;
            // The lock covers only the lookup; the command runs outside it.
            lock (this.commands)
            {
                if (commandName == null || !this.commands.TryGetValue(commandName, out command))
                    return false;
            }

            var inContext = context ?? this.Context;
            bool result;
            if (command is IPreparedManagementCommand prepared)
            {
                var inItems = new List<KeyValuePair<string, object>>();
                // A context that cannot be parsed makes the call return false without running the
                // command.
                if (!this.TryParseContext(inContext, inItems, out _))
                    return false;
                var outItems = new List<KeyValuePair<string, object>>();
                result = prepared.TryExecuteCommand(inItems, outItems);
                outContext = new XElement("context");
                // The command has already run here, but on a serialization failure the call
                // returns false and Context is not replaced.
                if (!this.TryMadeContext(outItems, outContext, out _))
                    return false;
            }
            else
            {
                // Non-prepared commands build their own output context.
                result = command.TryExecuteCommand(inContext, out outContext);
            }

            if (result && outContext != null)
                this.Context = outContext;
            return result;
        }

        public bool ContainsCommand(string commandName)
        {
            lock (this.commands)
                return commandName != null && this.commands.ContainsKey(commandName);
        }

        public bool TryRegisterCommand(IManagementCommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            lock (this.commands)
            {
                // A duplicate name is refused and the registered command is kept.
                if (this.commands.ContainsKey(command.CommandName))
                    return false;
                this.commands.Add(command.CommandName, command);
                return true;
            }
        }

        public void RegisterCommand(IManagementCommand command)
        {
            if (!this.TryRegisterCommand(command))
                throw new ArgumentException("Команда [" + command.CommandName + "] уже зарегистрирована.", nameof(command));
        }

        public void UnRegisterCommand(IManagementCommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            lock (this.commands)
            {
                // Removes the entry only if this exact instance is registered under the name;
                // another command with the same name stays.
                if (this.commands.TryGetValue(command.CommandName, out var registered) && ReferenceEquals(registered, command))
                    this.commands.Remove(command.CommandName);
            }
        }

        public bool TryParseContext(XElement context, List<KeyValuePair<string, object>> items, out Exception error)
        {
            error = null;
            try
            {
                if (context == null) throw new ArgumentNullException(nameof(context));
                if (items == null) throw new ArgumentNullException(nameof(items));
                foreach (var item in context.Elements("item"))
                {
                    var name = (string)item.Attribute("name") ?? throw new FormatException("Элемент контекста без имени.");
                    var typeName = (string)item.Attribute("type");
                    // A missing type attribute means string; a present one must be a supported
                    // type's full name, e.g. "System.Int32".
                    var type = typeName == null ? typeof(string) : this.SupportedContextTypes.FirstOrDefault(t => t.FullName == typeName)
                        ?? throw new FormatException("Тип [" + typeName + "] элемента контекста [" + name + "] не поддерживается.");
                    // A null attribute yields null whatever the text holds; otherwise the text is
                    // converted in the invariant culture, so an item with type System.Int32 and
                    // text 42 gives the int 42.
                    object value = item.Attribute("null") != null ? null : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(item.Value);
                    // Items are appended in document order and duplicate names are kept; after a
                    // failure, the items read before it stay in the list.
                    items.Add(new KeyValuePair<string, object>(name, value));
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception is handed back through error rather than thrown.
                error = ex;
                return false;
            }
        }

        public bool TryMadeContext(List<KeyValuePair<string, object>> items, XElement context, out Exception error)
        {
            error = null;
            try
            {
                if (context == null) throw new ArgumentNullException(nameof(context));
                if (items == null) throw new ArgumentNullException(nameof(items));
                foreach (var pair in items)
                {
                    var item = new XElement("item", new XAttribute("name", pair.Key));
                    if (pair.Value == null)
                    {
                        // A null value is written with null="true" and no type, which
                        // TryParseContext reads back as null.
                        item.Add(new XAttribute("null", "true"));
                    }
                    else
                    {
                        var type = pair.Value.GetType();
                        if (!this.SupportedContextTypes.Contains(type))
                            throw new NotSupportedException("Тип [" + type + "] элемента контекста [" + pair.Key + "] не поддерживается.");
                        item.Add(new XAttribute("type", type.FullName));
                        // Writing in the invariant culture keeps, e.g., the double 1.5 as "1.5",
                        // so TryParseContext reads it back the same in any culture.
                        item.Value = TypeDescriptor.GetConverter(type).ConvertToInvariantString(pair.Value);
                    }

                    // After a failure, the items added before it remain in the element.
                    context.Add(item);
                }

                return true;
            }
            catch (Exception ex)
            {
                error = ex;
                return false;
            }
        }
    }
}
