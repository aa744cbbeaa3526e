/*
 * Stores named report variables in a dictionary, accepts only string values and returns each
 * value's ToString(). It serializes each entry as a separate SerializationInfo value. The
 * deserialization constructor adds every such value back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Контейнер заменяемых переменных.
	/// </summary>
	[Serializable]
	[Obsolete()]
	public class ReportVariables : ISerializable
	{
		private readonly Dictionary<string, object> reportVariables;
		
		public ReportVariables()
		{
			reportVariables = new Dictionary<string, object>();
		}

		/// <summary>
		/// Runs this() first so the dictionary exists before entries are added.
		/// </summary>
		public ReportVariables(SerializationInfo info, StreamingContext context)
			: this()
		{
			if (info == null)
				throw new ArgumentNullException("info");

			var enu = info.GetEnumerator();
			while (enu.MoveNext())
			{
				var se = enu.Current;
				reportVariables.Add(se.Name, se.Value);
			}
		
		}

		public ICollection<string> Keys
		{
			get { return reportVariables.Keys; }
		}

		public bool TryGetReportVariable(string key, out string value)
		{
			value = null;
			object objValue;
			if (reportVariables.TryGetValue(key, out objValue))
			{
				// Values set through SetReportVariable are never null, so ToString() does not fail
				// for them.
				value = objValue.ToString();
				return true;
			}
			return false;
		}

		public void SetReportVariable(string key, string value)
		{
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			if (value == null)
				throw new ArgumentNullException("value");

			// If the key already exists, its value is replaced, so setting a key twice keeps only
			// the last value.
			if (reportVariables.ContainsKey(key))
			{
				reportVariables[key] = value;
			}
			else
			{
				reportVariables.Add(key, value);
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			foreach (var pair in reportVariables)
				info.AddValue(pair.Key, pair.Value);
		}
	}
}
