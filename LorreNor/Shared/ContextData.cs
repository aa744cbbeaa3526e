/*
 * Carries context for one unit of work: identifiers, a computer name, a security token and a chain
 * of key/value members headed by the most recently added entry. Each successful AddMember builds a
 * new entry from the current head and makes it the head, so lookups and ToString meet recent
 * entries first. A child built from a parent starts with copies of only the parent's members
 * flagged as inherited.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LanneTra.Security.Audit;

namespace LorreNor.Shared
{
    internal sealed class ContextData
    {
        /// <summary>
        /// Head of the member chain; it stays null until the first AddMember that passes the empty
        /// checks.
        /// </summary>
        private IMemberContextModel member;

        public ContextData()
            : this(null)
        { }
        public ContextData(ContextData parentContext)
        {
            Parent = parentContext;
            if (parentContext != null)
            {
                // Walks the parent's chain newest to oldest and collects each inherited member, then
                // adds them oldest first, so the child's chain keeps the parent's order. The copies
                // are themselves marked inherited, so they pass on to grandchildren too.
                var inherited = new Stack<IMemberContextModel>();
                IMemberContextModel member = parentContext.member;
                while (member != null)
                {
                    if (member.Inherit)
                        inherited.Push(member);
                    member = member.Parent;
                }
                while (inherited.Count > 0)
                {
                    member = inherited.Pop();
                    AddMember(member.Key, member.Value, true);
                }
            }
        }

        public long Id { get; set; }

        public string SessionId { get; set; }

        public string RelatedSessionId { get; set; }

        public string ComputerName { get; set; }

        public SecurityAuditEntryToken Token { get; set; }

        public ContextData Parent { get; }

        public IMemberContextModel Member => member;

        /// <summary>
        /// A null or empty key or value is ignored silently, and the method returns this either way
        /// so calls can be chained.
        /// </summary>
        public ContextData AddMember(string key, string value, bool inherit = false)
        {
            if (string.IsNullOrEmpty(key))
                return this;
            if (string.IsNullOrEmpty(value))
                return this;
            member = new MemberContextModel(member, key, value, inherit);
            return this;
        }

        /// <summary>
        /// Scans from the head through Parent and returns the first case-insensitive key match, so
        /// a later entry with the same key hides an earlier one. A missing or empty key yields an
        /// empty string, not null.
        /// </summary>
        public string GetMemberValueByKey(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            var memberData = member;
            while (memberData != null)
            {
                if (memberData.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return memberData.Value;
                }
                memberData = memberData.Parent;
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes "key=value;" pairs head first, so members a=1 then b=2 print as "b=2;a=1;". An
        /// empty chain gives an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            var memberData = member;
            while (memberData != null)
            {
                result.Append(memberData.Key).Append("=").Append(memberData.Value).Append(";");
                memberData = memberData.Parent;
            }
            return result.ToString();
        }
    }
}
