/*
 * Describes a registration-number counter: its period, date range, value bounds, start value,
 * cycling flag and reserve size, plus free-form string properties. The parameterless constructor
 * picks an Infinetly period with a reserve of 100. Both constructors set the other defaults, so an
 * unconfigured counter starts at 1, may reach long.MaxValue and spans the whole DateTime range.
 * Add together with enumeration allows collection-initializer syntax.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.DocumentFlow
{
	[Serializable]
	public sealed class RegNumCounterDefinition : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> properties;

		public RegNumCounterDefinition()
			: this(RegNumCounterPeriodType.Infinetly, 100)
		{}

		public RegNumCounterDefinition(RegNumCounterPeriodType periodType, int reserveCount, params KeyValuePair<string, string>[] properties)
		{
			// A negative reserve is rejected, while zero is allowed.
			if (reserveCount < 0)
				throw new ArgumentOutOfRangeException(nameof(reserveCount));

			this.PeriodType = periodType;
			// This takes the local zone's base offset when the object is built, with no
			// daylight-saving adjustment. The result therefore depends on the machine that creates
			// the definition.
			this.TimeZoneUtcOffset = TimeZoneInfo.Local.BaseUtcOffset;
			this.BeginDate = DateTime.MinValue;
			this.EndDate = DateTime.MaxValue;
			this.StartValue = 1L;
			this.MinValue = 1L;
			this.MaxValue = long.MaxValue;
			this.ReserveCount = reserveCount;

			// Keys are case-sensitive. A repeated key in the array keeps its last value, so
			// ("a","1") followed by ("a","2") leaves a = 2.
			this.properties = new Dictionary<string, string>(StringComparer.Ordinal);
			if (properties != null)
			{
				foreach (var prop in properties)
				{
					this.properties[prop.Key] = prop.Value;
				}
			}
		}

		public IDictionary<string, string> Properties
		{
			get { return this.properties; }
		}

		public RegNumCounterPeriodType PeriodType { get; set; }

		public TimeSpan TimeZoneUtcOffset { get; set; }

		public DateTime BeginDate { get; set; }

		public DateTime EndDate { get; set; }

		public long StartValue { get; set; }

		public long MinValue { get; set; }

		public long MaxValue { get; set; }

		public bool IsCycle { get; set; }

		public int ReserveCount { get; set; }

		/// <summary>
		/// A repeated key overwrites the old value instead of throwing, the same as in the
		/// constructor.
		/// </summary>
		public void Add(string propertyKey, string propertyValue)
		{
			this.properties[propertyKey] = propertyValue;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.properties.GetEnumerator();
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return this.properties.GetEnumerator();
		}
	}
}
