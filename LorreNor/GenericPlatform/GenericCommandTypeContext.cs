/*
 * Keeps the parameters registered for one command type in a dictionary that is replaced, never
 * changed in place: writers copy it under a lock, add to the copy and publish the copy through the
 * volatile field. Readers take the current dictionary without locking, so a snapshot they hold
 * never changes under them. EnsureParameter creates and assigns a parameter the first time its key
 * is requested, while RegisterParameters adds a batch of parameters built elsewhere.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Threading;

    /// <summary>Контекст типа команды, хранящий зарегистрированные параметры.</summary>
    internal sealed class GenericCommandTypeContext
    {
        #region Fields

        private volatile Dictionary<String, GenericCommandParameter> parameters;
        private readonly Object syncObject = new Object();

        #endregion

        #region .ctor

        public GenericCommandTypeContext(GenericCommandBroker broker, GenericCommandKey typeId, Type type)
        {
            Broker = broker;
            TypeId = typeId;
            Type = type;
            this.parameters = new Dictionary<String, GenericCommandParameter>();
            CommandParameters = new GenericCommandParameters(this);
        }

        #endregion

        #region Properties

        public Type Type { get; }

        public GenericCommandKey TypeId { get; }

        public GenericCommandBroker Broker { get; }

        public GenericCommandParameters CommandParameters { get; }

        #endregion

        #region Methods

        public IReadOnlyDictionary<String, GenericCommandParameter> GetRawParameters()
        {
            Dictionary<String, GenericCommandParameter> current = this.parameters;
            // Barrier after reading the reference, so reads of the dictionary's contents are not
            // moved before it.
            Thread.MemoryBarrier();
            return new ReadOnlyDictionary<String, GenericCommandParameter>(current);
        }

        public TParameter EnsureParameter<TParameter>(String parameterName)
            where TParameter : GenericCommandParameter
        {
            String key = GenericCommandParameter.CreateKey<TParameter>(parameterName);
            Dictionary<String, GenericCommandParameter> current = this.parameters;
            Thread.MemoryBarrier();
            // Count is remembered so the locked path can tell whether a new dictionary was
            // published in between.
            Int32 count = current.Count;

            GenericCommandParameter existing;
            if (current.TryGetValue(key, out existing))
                return (TParameter) existing;

            lock (this.syncObject)
            {
                Dictionary<String, GenericCommandParameter> updated = new Dictionary<String, GenericCommandParameter>(this.parameters);
                // Dictionaries only grow, so an unchanged count means nothing was added since the
                // snapshot, and the key, already missing there, is still missing.
                if (updated.Count != count && updated.TryGetValue(key, out existing))
                    return (TParameter) existing;

                // Needs a constructor that takes one string argument; an internal one, such as the
                // generic parameter type's, is found as well.
                TParameter parameter = (TParameter) Activator.CreateInstance(typeof(TParameter), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Object[] {parameterName}, null);
                // The index is the dictionary size read under the lock. For example,
                // with 4 parameters the new one gets index 4.
                parameter.Assign(TypeId, parameterName, updated.Count);
                updated.Add(key, parameter);
                this.parameters = updated;
                return parameter;
            }
        }

        public GenericCommandParameters RegisterParameters(ICollection<GenericCommandParameter> commandParameters)
        {
            if (commandParameters == null)
                throw new ArgumentNullException("commandParameters");

            lock (this.syncObject)
            {
                // Work on a copy: if any parameter fails, the exception leaves the published
                // dictionary as it was, with none of the batch added.
                Dictionary<String, GenericCommandParameter> updated = new Dictionary<String, GenericCommandParameter>(this.parameters);
                foreach (GenericCommandParameter parameter in commandParameters)
                {
                    if (parameter == null)
                        throw new ArgumentException("В коллекции получен элемент равный null, что не допустимо.", "commandParameters");
                    // Already assigned parameters are refused; parameters added here are not
                    // passed to Assign, so their OwnerId stays Unregistered.
                    if (parameter.OwnerId != GenericCommandKey.Unregistered)
                        throw new ArgumentException(String.Format("Параметр: [{0}] был ранее зарегистрирован в контексте [{1}].", parameter.Name, parameter.OwnerId), "commandParameters");

                    try
                    {
                        // A duplicate key, within the batch or against earlier entries, makes Add
                        // throw, and that is rewrapped as InvalidOperationException.
                        updated.Add(parameter.ParameterKey, parameter);
                    }
                    catch (Exception exception)
                    {
                        throw new InvalidOperationException(String.Format("Параметр: [{0}] уже был ранее зарегистрирован в  [{1}].", parameter.Name, parameter.OwnerId), exception);
                    }
                }

                this.parameters = updated;
            }

            // A new wrapper is returned on each call instead of the CommandParameters property.
            return new GenericCommandParameters(this);
        }

        #endregion
    }
}
