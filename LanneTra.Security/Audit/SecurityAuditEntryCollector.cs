/*
 * Collects the data for one security audit event and turns it into a Record that is either handed
 * to a configured integration or written through SecurityAuditService. The constructor fixes the
 * event identity and the declared parameters. Callers then add related sessions, users,
 * correlation ids and attribute values through the chained methods, and finish with Write or
 * TryWrite. A final write seals the collector, and any later change throws SecurityAuditException.
 * Each GetRecord call drains the dynamic attribute values but leaves the static relation sets in
 * place. The nested LocalEventController serialises queued Records into profiling records.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using LanneTra.LogFormatter;
using LanneTra.Security.Audit.Integration;
using LanneTra.Security.Audit.Internal;

namespace LanneTra.Security.Audit
{
    internal sealed class SecurityAuditEntryCollector : ISecurityAuditEntry, IRecord
    {
        /// <summary>
        /// Every attribute name that is declared is recorded as a value of this parameter, so the
        /// written record lists which attributes the caller declared. The third argument is true,
        /// so the list is written even when the attribute itself is not.
        /// </summary>
        private static readonly string NameRequisites = SecurityAuditFormatParameterName.Requisites.Name;
        private static readonly ISecurityAuditAttributeSettings AttributeRequisites = new SecurityAuditAttributeSettings(NameRequisites, NameRequisites, true);

        /// <summary>
        /// When this is false, TryWrite returns at once: nothing is prepared, nothing is sent, and
        /// the collector is not sealed.
        /// </summary>
        private readonly bool shouldWrite;
        private readonly ILogger logger;

        private readonly SecurityAuditEntryToken token;
        /// <summary>
        /// Copied once from the constructor's dictionary and passed unchanged into every Record.
        /// LocalEventController writes only the entries whose options have NeedWrite set.
        /// </summary>
        private readonly KeyValuePair<string, SecurityAuditActivity.SecurityAuditParameterOptions>[] declareStaticParameters;
        /// <summary>
        /// Relation values such as session ids, correlation ids and related users are stored here
        /// as sets, so duplicates that differ only in case are collapsed. This state is not cleared
        /// by GetRecord, so a second non-final write repeats these values.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> eventStaticParameters;
        private readonly SecurityAuditEventSettings settings;
        private readonly SecurityAuditConfiguration securityAuditConfiguration;

        /// <summary>
        /// Once set by a final write, it stays true. Every mutating method checks it and throws,
        /// except SetEventTime, which does not check it.
        /// </summary>
        private bool sealedBox;
        private DateTimeOffset? eventTime;

        /// <summary>
        /// Values added per attribute settings object. GetRecord swaps in a fresh dictionary, so
        /// each record carries only the values added since the previous record.
        /// </summary>
        private Dictionary<ISecurityAuditAttributeSettings, HashSet<string>> eventDynamicParameters;

        /// <summary>
        /// A single shared instance for all collectors, used to serialise queued Records.
        /// </summary>
        internal static readonly IProfilingEventController EventController = new LocalEventController();

        public SecurityAuditEntryCollector(SecurityAuditConfiguration securityAuditConfiguration, SecurityAuditActivity securityActivity, string eventName, Dictionary<string, SecurityAuditActivity.SecurityAuditParameterOptions> declareParameters, SecurityAuditEventSettings settings, Type typeOf, string callerMemberName, bool shouldWrite)
        {
            declareStaticParameters = declareParameters.ToArray();
            eventStaticParameters = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            eventDynamicParameters = new Dictionary<ISecurityAuditAttributeSettings, HashSet<string>>();

            logger = InternalLoggerFactory.GetLogger<SecurityAuditEntryCollector>();

            // Only declared parameters whose Token flag is set are passed into the token as
            // key/value pairs.
            var unhide = declareParameters.Where(q => q.Value.Token).Select(q => new KeyValuePair<string, string>(q.Key, q.Value.Value)).ToArray();

            // The event id comes from the declared Id parameter if that parameter parses as a
            // Guid. For example, Id "abc" fails to parse, so a new Guid is generated instead.
            if (declareParameters.TryGetValue(SecurityAuditFormatParameterName.Id.Name, out var idOptions) && Guid.TryParse(idOptions.Value, out var id))
            {
                this.token = new SecurityAuditEntryToken(id, typeOf.FullName, securityActivity.SourceName, securityActivity.EventType, eventName, unhide, callerMemberName);
            }
            else
            {
                this.token = new SecurityAuditEntryToken(Guid.NewGuid(), typeOf.FullName, securityActivity.SourceName, securityActivity.EventType, eventName, unhide, callerMemberName);
            }

            this.sealedBox = false;
            this.settings = settings;
            this.shouldWrite = shouldWrite;
            this.securityAuditConfiguration = securityAuditConfiguration;
        }

        public SecurityAuditEntryToken Token => token;
        public bool ShouldWrite => shouldWrite;

        private void SetParameter(ISecurityAuditAttributeSettings attribute, object value)
        {
            SetParameter(attribute, new[] { value });
        }

        /// <summary>
        /// Converts each value to a string through TryParseValue and adds it to the set for this
        /// attribute. Values that cannot be converted are dropped without an error. A null
        /// attribute or a null sequence is ignored before the seal check, so these calls do not
        /// throw even after sealing.
        /// </summary>
        private void SetParameter(ISecurityAuditAttributeSettings attribute, IEnumerable<object> values)
        {
            if (attribute == null)
                return;
            if (values == null)
                return;
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            if (!eventDynamicParameters.TryGetValue(attribute, out var list))
                eventDynamicParameters.Add(attribute, list = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            foreach (var value in values)
            {
                if (TryParseValue(value, out var val))
                {
                    list.Add(val);
                }
            }
        }

        /// <summary>
        /// Converts a value with the invariant culture, so for example 1.5 becomes "1.5" whatever
        /// the current culture is. A result equal to the type's own name means the type has no
        /// useful string form; that case is logged and rejected. Whitespace-only results are
        /// rejected as well.
        /// </summary>
        private bool TryParseValue(object value, out string strValue)
        {
            strValue = string.Empty;
            if (value == null)
                return false;
            var type = value.GetType();
            try
            {
                strValue = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                // Convert.ToString falls back to the object's ToString, and the default ToString
                // returns the type's full name, which is what this compares against.
                if (strValue == value.GetType().ToString())
                {
                    strValue = null;
                    logger.LogWarning("Необработанный тип " + type.Name + ". Не удалось зарегистрировать значение");
                    return false;
                }
            }
            catch (Exception exp)
            {
                // If the conversion throws, strValue keeps the empty string set at the start, so
                // the method returns false after logging.
                logger.LogWarning("Необработанный тип " + type.Name + ". Не удалось зарегистрировать значение. Исключение: " + exp.Message);
            }
            return !string.IsNullOrWhiteSpace(strValue);
        }

        /// <summary>
        /// Resolves the settings an attribute name is written under. A name found in the event's
        /// TrackAttributes is mapped to its configured source and audit names, and the method
        /// returns true. Any other name maps to itself, and both the writability flag and the
        /// return value come from IgnoreConfiguration. Each call also appends the name to the
        /// requisites list.
        /// </summary>
        private bool TryDeclareAttributeInternal(string attributeName, out ISecurityAuditAttributeSettings setting)
        {
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            SetParameter(AttributeRequisites, attributeName);

            if (settings != null)
            {
                var settingsTrackAttributes = settings.TrackAttributes;
                if (settingsTrackAttributes.TryGetValue(attributeName, out var attributeInternal))
                {
                    setting = new SecurityAuditAttributeSettings(attributeInternal.SourceAttribute, attributeInternal.AuditAttribute, true);
                    return true;
                }
            }

            setting = new SecurityAuditAttributeSettings(attributeName, attributeName, securityAuditConfiguration.IgnoreConfiguration);
            return securityAuditConfiguration.IgnoreConfiguration;
        }

        /// <summary>
        /// Blank session ids are ignored, and this check comes before the seal check.
        /// </summary>
        public ISecurityAuditEntry AddRelatedSessionId(string sessionId)
        {
            if (string.IsNullOrWhiteSpace(sessionId))
                return this;
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            if (!eventStaticParameters.TryGetValue(SecurityAuditFormatParameterName.RelatedSessionId.Name, out var list))
                eventStaticParameters.Add(SecurityAuditFormatParameterName.RelatedSessionId.Name, list = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            list.Add(sessionId);
            return this;
        }

        /// <summary>
        /// Stores the related token's EventId under the correlation parameter.
        /// AddRelatedAuditEntryId fills the same set, so ids from both methods end up together.
        /// </summary>
        public ISecurityAuditEntry AddRelatedAuditEntryToken(SecurityAuditEntryToken securityAuditEntryToken)
        {
            if (securityAuditEntryToken == null)
                return this;
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            if (!eventStaticParameters.TryGetValue(SecurityAuditFormatParameterName.CorrelationId.Name, out var list))
                eventStaticParameters.Add(SecurityAuditFormatParameterName.CorrelationId.Name, list = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            list.Add(securityAuditEntryToken.EventId.ToString());
            return this;
        }

        public ISecurityAuditEntry AddRelatedAuditEntryId(Guid entryId)
        {
            if (entryId == Guid.Empty)
                return this;
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            if (!eventStaticParameters.TryGetValue(SecurityAuditFormatParameterName.CorrelationId.Name, out var list))
                eventStaticParameters.Add(SecurityAuditFormatParameterName.CorrelationId.Name, list = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            list.Add(entryId.ToString());
            return this;
        }

        /// <summary>
        /// Both parts must be non-blank or nothing is added. They go into two separate sets, and
        /// each set removes duplicates on its own, so the two sets need not keep matching counts or
        /// order.
        /// </summary>
        public ISecurityAuditEntry AddRelatedUser(string userToken, string principalName)
        {
            if (string.IsNullOrWhiteSpace(userToken))
                return this;
            if (string.IsNullOrWhiteSpace(principalName))
                return this;
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            if (!eventStaticParameters.TryGetValue(SecurityAuditFormatParameterName.RelationsUserToken.Name, out var userTokens))
                eventStaticParameters.Add(SecurityAuditFormatParameterName.RelationsUserToken.Name, userTokens = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            userTokens.Add(userToken);

            if (!eventStaticParameters.TryGetValue(SecurityAuditFormatParameterName.RelationsUser.Name, out var principalNames))
                eventStaticParameters.Add(SecurityAuditFormatParameterName.RelationsUser.Name, principalNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            principalNames.Add(principalName);
            return this;
        }

        public ISecurityAuditAttributeSettings GetTrackAttributeSettings()
        {
            return new SecurityAuditAttributeSettings(SecurityAuditFormatParameterName.TrackId.Name, SecurityAuditFormatParameterName.TrackId.Name, true);
        }

        /// <summary>
        /// Names that are null or empty are skipped. The result maps each remaining name to its
        /// settings, including names that will not be written. A name that appears twice throws
        /// from Dictionary.Add.
        /// </summary>
        public IReadOnlyDictionary<string, ISecurityAuditAttributeSettings> DeclareAttributes(ICollection<SecurityAuditAttribute> attributes)
        {
            if (attributes == null)
                return new Dictionary<string, ISecurityAuditAttributeSettings>(0);

            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            var result = new Dictionary<string, ISecurityAuditAttributeSettings>(attributes.Count);
            foreach (var item in attributes)
            {
                if (string.IsNullOrEmpty(item.Name))
                    continue;

                // The boolean result is ignored here. Callers tell whether an attribute will be
                // written only through the settings that are returned.
                TryDeclareAttributeInternal(item.Name, out var setting);
                result.Add(item.Name, setting);
            }
            return result;
        }

        public ISecurityAuditAttributeSettings DeclareAttribute(SecurityAuditAttribute attribute)
        {
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");
            TryDeclareAttributeInternal(attribute.Name, out var setting);

            return setting;
        }

        public ISecurityAuditAttributeSettings DeclareAttribute(string attributeName, string attributeDisplayName, SecurityAuditParameterType type)
        {
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");
            TryDeclareAttributeInternal(attributeName, out var setting);

            return setting;
        }

        /// <summary>
        /// Returns true only when the attribute is tracked by the event settings or the
        /// configuration ignores its restrictions. The settings are always filled in either way.
        /// </summary>
        public bool TryDeclareAttribute(SecurityAuditAttribute attribute, out ISecurityAuditAttributeSettings setting)
        {
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            return TryDeclareAttributeInternal(attribute.Name, out setting);
        }

        public bool TryDeclareAttribute(string attributeName, string attributeDisplayName, SecurityAuditParameterType type, out ISecurityAuditAttributeSettings setting)
        {
            if (sealedBox)
                throw new SecurityAuditException("Расширение события закрыто");

            return TryDeclareAttributeInternal(attributeName, out setting);
        }

        public ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, object value)
        {
            SetParameter(attribute, value);
            return this;
        }

        public ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, IEnumerable<object> values)
        {
            SetParameter(attribute, values);
            return this;
        }

        public ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, params object[] values)
        {
            return AddAttributeValue(attribute, (IEnumerable<object>)values);
        }

        /// <summary>
        /// A new TrackId settings object is created on every call, and the values are stored under
        /// that object as the dictionary key.
        /// </summary>
        public ISecurityAuditEntry AddTrackId(ICollection<string> values)
        {
            var name = SecurityAuditFormatParameterName.TrackId.Name;
            var settings = new SecurityAuditAttributeSettings(name, name, true);
            SetParameter(settings, values);
            return this;
        }

        public ISecurityAuditEntry SetEventTime(DateTimeOffset eventTime)
        {
            this.eventTime = eventTime;
            return this;
        }

        /// <summary>
        /// A non-final write leaves the collector open, so more values can be added and written
        /// again later. A final write seals the collector before the entry is prepared, so nothing
        /// can be added while it is being sent. The method returns true on every path that
        /// completes.
        /// </summary>
        public bool TryWrite(bool final = true, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
        {
            if (!shouldWrite)
                return true;

            // Uses |= so that once a write has sealed the collector, a later non-final call cannot
            // unseal it.
            sealedBox |= final;

            SecurityAuditService.Instance.EventBuilder.PrepareWriteEntry(this, null);

            var integration = SecurityAuditConfiguration.Instance.Integration;
            // If an integration is present and can handle the event, it receives the collector
            // itself. Otherwise a Record is built and written directly.
            if (integration != null && integration.CanHandleEvent)
            {
                integration.HandleEventInternal(this);
            }
            else
            {
                SecurityAuditService.Instance.WriteRecord(GetRecord());
            }
            return true;
        }

        public void Write(bool final = true, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
        {
            TryWrite(final, callerMemberName: callerMemberName);

        }

        /// <summary>
        /// Casts each key to SecurityAuditAttributeSettings, so the values must have been added
        /// with settings of that concrete type. dynamicParams stays null when no values were added,
        /// and the writer checks for that case.
        /// </summary>
        public Record GetRecord()
        {
            var eventDynamicParameters = this.eventDynamicParameters;
            List<DynamicParameter> dynamicParams = null;
            if (eventDynamicParameters.Count > 0)
            {
                dynamicParams = new List<DynamicParameter>(eventDynamicParameters.Count);
                foreach (var item in eventDynamicParameters)
                {
                    dynamicParams.Add(new DynamicParameter((SecurityAuditAttributeSettings)item.Key, item.Value));
                }
            }
            // Resetting here means that values added after this call appear only in the next
            // record.
            this.eventDynamicParameters = new Dictionary<ISecurityAuditAttributeSettings, HashSet<string>>();

            var result = new Record(
                token.EventId.ToString("D"),
                token.SourceName,
                token.EventType,
                token.EventName,
                eventTime: eventTime,
                declareParameters: declareStaticParameters,
                localStaticParameters: eventStaticParameters.ToArray(),
                dynamicParameters: dynamicParams
                );
            return result;
        }

        private sealed class LocalEventController : ProfilingEventController<Record>
        {
            protected override bool WriteInternal(IProfilingLogController logController, IProfilingWriter writer, long time, long queueIndex, Record queueItem, ref long writeIndex)
            {
                var result = false;
                try
                {
                    // The record number is written as writeIndex + 1. The ref counter is advanced
                    // only after EndRecord succeeds, so a failed record does not use up a number.
                    var index = writeIndex + 1;
                    writer.StartRecord("AE", ProfilingRecordIdMode.Int, index.ToString());
                    writer.AddAttribute(SecurityAuditFormatParameterName.Id.Name, queueItem.Id);

                    writer.AddAttribute(SecurityAuditFormatParameterName.SourceName.Name, queueItem.SourceName);
                    writer.AddAttribute(SecurityAuditFormatParameterName.EventType.Name, queueItem.EventType);
                    writer.AddAttribute(SecurityAuditFormatParameterName.EventName.Name, queueItem.EventName);

                    // Times are written as Unix milliseconds. If no event time was set, the
                    // current UTC time at serialisation is used instead.
                    if (queueItem.EventTime.HasValue)
                    {
                        var val = queueItem.EventTime.Value.ToUnixTimeMilliseconds().ToString();
                        writer.AddAttribute(SecurityAuditFormatParameterName.EventTime.Name, val);
                    }
                    else
                    {
                        var val = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                        writer.AddAttribute(SecurityAuditFormatParameterName.EventTime.Name, val);
                    }


                    foreach (var item in queueItem.DeclareParameters)
                    {
                        var options = item.Value;
                        if (options.NeedWrite)
                        {
                            writer.AddAttribute(item.Key, options.Value);
                        }
                    }

                    foreach (var item in queueItem.LocalStaticParameters)
                    {
                        var hashSet = item.Value;

                        // A set holding one value is written as a plain attribute and a larger set
                        // as an array. Sets are never empty here, because each one is created
                        // right before its first value is added.
                        if (hashSet.Count == 1)
                        {
                            writer.AddAttribute(item.Key, hashSet.First());
                        }
                        else
                        {
                            writer.AddAttributeArray(item.Key, hashSet);
                        }
                    }

                    if (queueItem.DynamicParameters != null)
                    {
                        foreach (var item in queueItem.DynamicParameters)
                        {
                            var settings = item.SecurityAuditAttributeSettings;
                            if (!settings.NeedWrite)
                                continue;

                            var values = item.Values;
                            // An attribute can end up with an empty set when every value was
                            // rejected by TryParseValue. Such a set takes the array branch.
                            if (values.Count() == 1)
                            {
                                writer.AddAttribute(settings.AuditAttribute, values.First());
                            }
                            else
                            {
                                writer.AddAttributeArray(settings.AuditAttribute, values);
                            }
                        }
                    }

                    writer.EndRecord();


                    writeIndex = index;
                    result = true;
                }
                catch (Exception)
                {
                }

                return result;
            }
        }
    }
}
