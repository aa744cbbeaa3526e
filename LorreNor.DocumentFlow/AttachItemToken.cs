/*
 * Holds an object token and an item index as two string properties registered under the keys "OT"
 * and "I". The index is stored as text in its property and parsed back to a long when read.
 */
using CorLib.GenericWebServices;

namespace LorreNor.DocumentFlow
{
	internal sealed class AttachItemToken : AbstractToken
	{
		public AttachItemToken()
		{
			objectTokenProperty = RegisterProperty("OT", (string)null);
			itemIndexProperty = RegisterProperty("I", (string)null);
 		}

		public AttachItemToken(string objectToken, long itemIndex)
		{
			objectTokenProperty = RegisterProperty("OT", objectToken);
			itemIndexProperty = RegisterProperty("I", itemIndex.ToString());
		}

		public string ObjectToken
		{
			get {return objectTokenProperty.Value;}
			set {objectTokenProperty.Value=value;}
		}

		public long ItemIndex
		{
			get
			{
				// The first read parses the stored string and caches it. A cached value of 0 or
				// less is not kept, so such an index is parsed again on every read.
				return (itemIndexValue <= 0) ? itemIndexValue = long.Parse(itemIndexProperty.Value) : itemIndexValue;
			}
			set
			{
				itemIndexValue = value;
				itemIndexProperty.Value = value.ToString();
			}
		}

		private readonly IParameterValue objectTokenProperty;
		private readonly IParameterValue itemIndexProperty;
		private long itemIndexValue;
	}
}
