/*
 * Wraps one serializable journal entry and exposes its fields as read-only properties for the
 * journal table, plus three composed columns: a login-info object that sorts newest first and
 * prints time and OS user, a subsystem summary string, and the entry type as text. Every property
 * reads from the stored entry when accessed, so nothing here caches or changes entry data.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Services;
using System.Diagnostics;

namespace LorreNor.Uc.Infrastructure.Layout.UcEventLog
{
	/// <summary>
	/// Представление требуемых данных для отображения в таблице журнала
	/// </summary>
	public sealed class UcEventLogEntryDataView
	{
		/// <summary>
		/// The wrapped entry; it is set once in the constructor, and every property below reads
		/// from it.
		/// </summary>
		readonly UcEventLogEntrySerializableData entry;

		public UcEventLogEntryDataView(UcEventLogEntrySerializableData entry)
		{
			this.entry = entry;
		}

		public DateTime _LoginTime
		{
			get { return this.entry.LoginTime; }
		}

		public DateTime _EntryTime
		{
			get { return this.entry.EntryTime; }
		}

		public string _SubsystemUfName
		{
			get { return this.entry.SubsystemUfName; }
		}

		public string _SubsystemVersion
		{
			get { return this.entry.SubsystemVersion; }
		}

		public string _ProcessUserName
		{
			get { return this.entry.ProcessUserName; }
		}

		public string _SubsystemUserName
		{
			get { return this.entry.SubsystemUserName; }
		}

		public string _ActiveWindowName
		{
			get { return this.entry.ActiveWindowName; }
		}

		public string WindowName
		{
			get { return entry.WindowName; }
		}

		public string ApplicationInstance
		{
			get { return entry.ApplicationInstance; }
		}

		public string ApplicationFunction
		{
			get { return entry.ApplicationFunction; }
		}

		public string DataSource
		{
			get { return entry.DataSource; }
		}

		public EventLogEntryType EntryType
		{
			get { return entry.EntryType; }
		}

		public EventLogEntryLevel EntryLevel
		{
			get { return entry.EntryLevel; }
		}

		public string Category
		{
			get { return entry.Category; }
		}

		public string Description
		{
			get { return entry.Description; }
		}

		public List<UcEventLogEntryParameter> Parameters
		{
			get { return entry.Parameters; }
		}

		/// <summary>
		/// Each read builds a new view object; its value compares by login time through
		/// IComparable, while ToString gives the displayed text.
		/// </summary>
		public UnifiedLoginInfoView UnifiedLoginInfo
		{
			get
			{
				return new UnifiedLoginInfoView(this);
			}
		}

		public string UnifiedSubsystemInfo
		{
			get
			{
				// Example: name "Sub", version "1.2" and user "u1" give Sub[1.2]; Пользователь:
				// "u1"; with two trailing spaces, and the bracketed part is dropped when the
				// version is null or empty.
				return string.Format(
					"{0}{1}; Пользователь: \"{2}\";  ",
					_SubsystemUfName,
					string.IsNullOrEmpty(_SubsystemVersion) ? "" : "[" + _SubsystemVersion + "]",
					_SubsystemUserName);
			}
		}

		public string UnifiedEntryType
		{
			get
			{
				// string.Format prints the enum member's name, or its number when the value
				// matches no defined member.
				return string.Format("{0}", EntryType);
			}
		}

		#region UnifiedLoginInfoView

		public class UnifiedLoginInfoView : IComparable<UnifiedLoginInfoView>, IComparable
		{
			readonly UcEventLogEntryDataView item;

			public UnifiedLoginInfoView(UcEventLogEntryDataView item)
			{
				this.item = item;
			}

			#region IComparable Members

			public int CompareTo(object obj)
			{
				// Any object that is not a UnifiedLoginInfoView becomes null here and then
				// compares as equal, returning 0.
				UnifiedLoginInfoView other = obj as UnifiedLoginInfoView;
				return CompareTo(other);
			}

			#endregion

			#region IComparable<UnifiedLoginInfoView> Members

			public int CompareTo(UnifiedLoginInfoView other)
			{
				// A null argument counts as equal instead of being ordered before or after this
				// item.
				if (other == null) return 0;
				// The sign is flipped so later logins sort first: comparing a 10:00 login with a
				// 09:00 login gives a negative result, which places the 10:00 login ahead.
				return - (item._LoginTime.CompareTo(other.item._LoginTime));
			}

			#endregion

			public override string ToString()
			{
				// The month is written as a full name in the current culture, and the time keeps
				// milliseconds.
				return string.Format(
					"[{0:dd MMMM yyyy  HH:mm:ss.fff}]; Пользователь OC: \"{1}\";  ",
					item._LoginTime,
					item._ProcessUserName);
			}
		}

		#endregion
	}
}
