/*
 * Supplies the string keys that tag aspect entries. Each property returns a literal spelled
 * exactly like the property's own name.
 */
namespace LorreNor.GenericPlatform.Automation
{
	public static class ObjectAspectKey
	{
		public static string PropertyName => "PropertyName";

		public static string DisplayName => "DisplayName";

		public static string DisplayValue => "DisplayValue";

		public static string Description => "Description";

		public static string EventInfo => "EventInfo";

		public static string Division => "Division";

		public static string Metadata => "Metadata";

		public static string Refresheble => "Refresheble";
	}
}
