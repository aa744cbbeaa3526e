/*
 * Immutable description of an environment: id, name, a parents string, a temporary flag and extra
 * key/value attributes. Enumerating it yields Id, Name and Parents first, then the attributes, and
 * the debugger proxy shows that same sequence as a flat array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using KVPair = System.Collections.Generic.KeyValuePair<string, object>;

namespace LorreNor.CompositeEnvironment
{
    [Serializable]
    [DebuggerTypeProxy(typeof(DebugView))]
    [DebuggerDisplay("EnvironmentInfo:{" + nameof(Id) + "} {" + nameof(Name) + "}/({"+nameof(parents)+"})")]
    sealed class EnvironmentInfo:IEnumerable<KeyValuePair<string,object>>
    {
        private readonly string parents;
        private readonly KeyValuePair<string, object>[] attrs;
        private readonly string name;
        private readonly Guid id;
        private readonly bool temporary;

        /// <summary>
        /// Shared fallback with Guid.Empty, temporary false, no parents and no attributes.
        /// </summary>
        internal static readonly EnvironmentInfo Undefined =new EnvironmentInfo("undefined",Guid.Empty,false,string.Empty, Array.Empty<KVPair>());

        public EnvironmentInfo(string enviName, Guid id, bool temporary, string parents, params KVPair[] attributes)
        {
            enviName.NotNullOrEmpty(nameof(enviName));
            this.id = id;
            this.temporary = temporary;
            name = enviName;
            // Null parents and attributes become empty, so ToString and enumeration need no null
            // checks; an explicitly passed array is kept, not copied, so later changes to it show
            // up.
            this.parents = parents ?? string.Empty;
            attrs = attributes ?? Array.Empty<KVPair>();
        }

        public Guid Id => id;
        public string Name => name;
        public string Parents => parents;

        public bool Temporary => temporary;

        /// <summary>
        /// E.g. empty parents gives "ID=[...] NAME=[x]"; otherwise a PARENTS part is appended.
        /// </summary>
        public override string ToString() => string.IsNullOrEmpty(parents) ? $"ID=[{id}] NAME=[{name}]" : $"ID=[{id}] NAME=[{name}] PARENTS=[{parents}]";

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Temporary is not yielded; attributes follow in array order, duplicates included.
            yield return new KeyValuePair<string, object>(nameof(Id),id );
            yield return new KeyValuePair<string, object>(nameof(Name),name);
            yield return new KeyValuePair<string, object>(nameof(Parents),parents);
            foreach (var attr in attrs)
            {
                yield return attr;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal sealed class DebugView
        {
            readonly EnvironmentInfo info;

            public DebugView(EnvironmentInfo info) 
                => this.info = info ?? throw new ArgumentNullException(nameof(info));

            /// <summary>
            /// RootHidden lists the array's entries directly under the object; ToArray reruns the
            /// enumerator on each read.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public KeyValuePair<string,object>[] Items => info.ToArray();
        }
    }
}
