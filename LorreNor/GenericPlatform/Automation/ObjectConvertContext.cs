/*
 * Carries one conversion step: the input at a position, the wanted target type, and result fields
 * that conversion code fills in. CurrentValue, OutValue and Success have internal setters, so
 * outside this assembly they are read-only. ConvertInfo can be set by anyone.
 */
using System;

namespace LorreNor.GenericPlatform.Automation
{
	public class ObjectConvertContext
	{
		private object currentValue;

		private object outValue;

		private bool success;

		public int Index { get; }

		public object InValue { get; }

		public Type TargetType { get; }

		public object CurrentValue
		{
			get
			{
				return currentValue;
			}
			internal set
			{
				currentValue = value;
			}
		}

		public object OutValue
		{
			get
			{
				return outValue;
			}
			internal set
			{
				outValue = value;
			}
		}

		public bool Success
		{
			get
			{
				return success;
			}
			internal set
			{
				success = value;
			}
		}

		public ObjectProcessingEventInfo ConvertInfo { get; set; }

		public ObjectConvertContext(int index, Type targetType, object inValue)
		{
			Index = index;
			// InValue may be null, but a null target type throws.
			TargetType = targetType ?? throw new ArgumentNullException("targetType");
			InValue = inValue;
		}
	}
}
