/*
 * Describes a navigator list: its template, name, owner, item count and three timestamps. Code
 * outside the assembly can only read these values, and the three dates are converted to local time
 * on every read.
 */
using System;

namespace LorreNor.Navigator
{
    public sealed class NavigatorListInfo {
        /// <summary>
        /// Name and Owner stay null until code in the same assembly sets them.
        /// </summary>
        public NavigatorListInfo(NavigatorListTemplateInfo templateInfo) {
            TemplateInfo = templateInfo;
        }

        public NavigatorListInfo(NavigatorListTemplateInfo templateInfo, string name, string owner) {
            TemplateInfo = templateInfo;
            Name = name;
            Owner = owner;
        }


        public NavigatorListTemplateInfo TemplateInfo { get; private set; }


        public long ListId { get; internal set; }


        public string Name { get; internal set; }


        public string Owner { get; internal set; }


        public long Count { get; internal set; }


        // We must invite callers to use the local time rather than (desired but not safe)
        // universal time


        // The following 3 fields store UTC dates


        private DateTime creationDate, changeDate, lastAccessTime;


        public DateTime CreationDate {
            // ToLocalTime treats a stored value of Unspecified kind as UTC and returns a
            // Local-kind value unchanged, so how the setter's input was created decides whether a
            // shift is applied.
            get => creationDate.ToLocalTime();
            internal set => creationDate = value;
        }


        public DateTime ChangeDate {
            get => changeDate.ToLocalTime();
            internal set => changeDate = value;
        }


        public DateTime LastAccessTime {
            get => lastAccessTime.ToLocalTime();
            internal set => lastAccessTime = value;
        }
    }
}
