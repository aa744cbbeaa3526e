/*
 * Identifies a data-access command by module, schema and object names plus a chain of extra
 * key/value context entries, and formats that chain into parts for grouping. The entries form a
 * singly linked list headed by the field last. Each new entry points to the previous one, so
 * walking from last visits the newest first. The constructor adds the name entries, so they sit
 * below any later context. AddContext grows the chain until the identifier is frozen, which Clone
 * does to its source before copying it; Contains and TakeParts only read the chain.
 */
using LorreNor.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace LorreNor.Dal
{
    [DebuggerDisplay("{fullName}")]
    public sealed class DalCommandId : IDalCommandId
    {
        #region fields

        /// <summary>
        /// The constructor substitutes these defaults when all three names are null, and the
        /// OrDefault properties substitute them for a single null or empty name.
        /// </summary>
        internal static readonly string DefaultModuleName = "DEFAULT";
        internal static readonly string DefaultSchemaName = string.Empty;
        internal static readonly string DefaultObjectName = "UNKNOWN";
        [Obsolete("DAL: Не рекомендуется использование идентификатора неизвестной команды. Необходимо создать свой идентификатор команды, с обязательным указанием имени модуля команды.")]
        internal static readonly DalCommandId UnknownDalCommandId = new DalCommandId(null, null, null);
        public const string DOMAIN_KEY = "domain";
        public const string BLOCK_KEY = "block";
        public const string MODULE_KEY = "module";
        public const string SCHEMA_KEY = "schema";
        public const string OBJECT_KEY = "object";

        private readonly string moduleName;
        private readonly string schemaName;
        private readonly string objectName;
        private readonly string fullName;
        /// <summary>
        /// A value of 1 means read-only, and AddContext then returns without adding anything. It is
        /// an int so that Clone can set it with Interlocked.Exchange.
        /// </summary>
        private int isReadonly;
        private IMemberContext last;
        #endregion

        public DalCommandId(string moduleName, string schemaName, string objectName)
        {
            // Only the all-null case gets defaults; every other combination keeps the given
            // values, nulls included.
            if(moduleName == null && schemaName == null && objectName == null)
            {
                this.moduleName = DefaultModuleName;
                this.schemaName = DefaultSchemaName;
                this.objectName = DefaultObjectName;
                // The default identifier's full name is just "UNKNOWN", without the bracketed
                // form.
                fullName = DefaultObjectName;
                isReadonly = 1;
            }
            else
            {
                this.moduleName = moduleName;
                this.schemaName = schemaName;
                this.objectName = objectName;
                // For example, ("Billing", "dbo", "GetInvoice") gives
                // "[Billing].[dbo].[GetInvoice]." with a trailing dot, and a null part becomes
                // empty brackets "[]".
                fullName = "[" + moduleName + "]." + "[" + schemaName + "]." + "[" + objectName + "].";
            }

            // Only non-empty names become chain entries, added in module, schema, object order, so
            // the object entry ends nearest the head. The default identifier gets two entries
            // because its schema is empty.
            if (!string.IsNullOrEmpty(this.moduleName))
            {
                last = new MemberContext(last, MODULE_KEY, this.moduleName);
            }
            if (!string.IsNullOrEmpty(this.schemaName))
            {
                last = new MemberContext(last, SCHEMA_KEY, this.schemaName);
            }
            if (!string.IsNullOrEmpty(this.objectName))
            {
                last = new MemberContext(last, OBJECT_KEY, this.objectName);
            }
        }

        internal static DalCommandId Clone(DalCommandId dalCommandId)
        {
            // The source becomes read-only before it is copied, so any context added to it later
            // is silently dropped.
            Interlocked.Exchange(ref dalCommandId.isReadonly, 1);
            // Passing the source's names rebuilds the module, schema and object entries. A source
            // built from defaults passes non-null names, so its copy gets the full name
            // "[DEFAULT].[].[UNKNOWN]." and stays writable.
            DalCommandId newId = new DalCommandId(dalCommandId.ModuleName, dalCommandId.SchemaName, dalCommandId.ObjectName);
            IMemberContext cur = dalCommandId.last;
            if (cur == null) return newId;
            Stack<IMemberContext> reversStack = new Stack<IMemberContext>(cur.Level);
            while (cur != null)
            {
                // Name entries are skipped here because the constructor call above has already
                // recreated them.
                if (cur.Key == MODULE_KEY || cur.Key == SCHEMA_KEY || cur.Key == OBJECT_KEY) { cur = cur.Parent; continue; }
                reversStack.Push(new MemberContext(null, cur.Key, cur.Value));
                cur = cur.Parent;
            }
            // Entries were pushed newest first, so enumerating the stack yields the oldest first.
            // Linking them in that order keeps the source's order above the name entries.
            foreach (IMemberContext cntxt in reversStack)
            {
                newId.last = new MemberContext(newId.last, cntxt.Key, cntxt.Value);
            }
            return newId;
        }

        [Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
        public ReadOnlyDalObjectName Name => throw new NotSupportedException("ReadOnlyDalObjectName устарел. Используйте DalCommandId.");

        public string ModuleName => moduleName;
        public string SchemaName => schemaName;
        public string ObjectName => objectName;
        internal string FullName => fullName;
        internal string ModuleNameOrDefault => string.IsNullOrEmpty(moduleName) ? DefaultModuleName : moduleName;
        internal string SchemaNameOrDefault => string.IsNullOrEmpty(schemaName) ? DefaultSchemaName : schemaName;
        internal string ObjectNameOrDefault => string.IsNullOrEmpty(objectName) ? DefaultObjectName : objectName;

        string IDalCommandId.FullName => fullName;

        public override string ToString()
        {
            return fullName;
        }

        internal DalCommandId AddContext(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");
            if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value");
            // Reserved keys are rejected in any letter case, so no added entry can take the place
            // of a name entry.
            if (string.Equals(key, MODULE_KEY, StringComparison.OrdinalIgnoreCase)
                || string.Equals(key, SCHEMA_KEY, StringComparison.OrdinalIgnoreCase)
                || string.Equals(key, OBJECT_KEY, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Ключ контекста не может содержать зарезервированные названия [module, schema, object] ");
            }
            // On a frozen identifier the call adds nothing but still returns this, so chained
            // calls keep working.
            if (isReadonly == 1) return this;
            last = new MemberContext(last, key, value);
            return this;
        }

        internal DalCommandId AddContextBlock(string value)
        {
            AddContext(BLOCK_KEY, value);
            return this;
        }

        internal bool Contains(string key, string value)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value");
            // Searches the whole chain, name entries included, and matches both key and value
            // without regard to case. A null key throws, but an empty key is accepted.
            for (IMemberContext cur = last; cur != null; cur = cur.Parent)
            {
                if (string.Equals(cur.Key, key, StringComparison.OrdinalIgnoreCase) && string.Equals(cur.Value, value, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// Fills buffer with "key='value'" strings, walking from the newest entry. Ordinary context
        /// entries are added newest first. Domain entries are held back, and only the one seen last
        /// before the name entries is emitted, just ahead of them. For example, for names M, S, O
        /// with domain D and then block B added, the buffer starts "block='B'", "domain='D'",
        /// followed by the name parts.
        /// </summary>
        internal void TakeParts(List<string> buffer, bool groupCommandContextByObjectId)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            // The buffer is cleared first, so an identifier with no entries leaves it empty.
            buffer.Clear();
            IMemberContext cur = last;
            if (cur == null) return;
            IMemberContext domain = null;
            do
            {
                if (cur.Key == MODULE_KEY || cur.Key == SCHEMA_KEY || cur.Key == OBJECT_KEY)
                {
                    // Without grouping by object, the object entry is skipped, and the next name
                    // entry below it starts the name block instead.
                    if (cur.Key == OBJECT_KEY && !groupCommandContextByObjectId)
                    {
                        cur = cur.Parent;
                        continue;
                    }
                    if (domain != null)
                    {
                        buffer.Add(string.Join("", domain.Key, "='", domain.Value, "'"));
                    }
                    var module = string.Empty;
                    var schema = string.Empty;
                    var obj = string.Empty;
                    // Reads cur.Level entries from here downward and sorts each into module,
                    // schema or, for any other key, object. They are then appended in that fixed
                    // order and the method returns, so nothing further down is visited.
                    for (int i = cur.Level - 1; i >= 0; i--)
                    {
                        var element = string.Join("", cur.Key, "='", cur.Value, "'");
                        if (cur.Key == MODULE_KEY)
                        {
                            module = element;
                        }
                        else if (cur.Key == SCHEMA_KEY)
                        {
                            schema = element;
                        }
                        else
                        {
                            obj = element;
                        }
                        cur = cur.Parent;
                    }
                    if (!string.IsNullOrEmpty(module)) buffer.Add(module);
                    if (!string.IsNullOrEmpty(schema)) buffer.Add(schema);
                    if (!string.IsNullOrEmpty(obj)) buffer.Add(obj);
                    return;
                }
                else
                {
                    if (cur.Key == DOMAIN_KEY)
                    {
                        domain = cur;
                    }
                    else
                    {
                        buffer.Add(string.Join("", cur.Key, "='", cur.Value, "'"));
                    }
                    cur = cur.Parent;
                }
            } while (cur != null);
        }
    }
}
