/*
 * Adds extension methods on GenericContentControllers that fetch the metadata of four built-in
 * content controllers by fixed registry names. Each method calls the static
 * TryGetControllerMetadata with its name and returns the out value without checking the boolean
 * result. One preview overload can also attach PreviewContentControlSettings by wrapping the
 * metadata it finds in a generic metadata type.
 */
namespace LorreNor.GenericPlatform
{
	using LorreNor.CorLib.Uc;
	
	public static class CorLibGenericContentControllers
	{
		/// <summary>
		/// These names are the registry keys, so they must match the names the controllers are
		/// registered under for the lookups below to succeed.
		/// </summary>
		internal const string AdvancedControllerName = "AdvancedController";
		
		internal const string SimpleControllerName = "SimpleController";
		
		internal const string BrowserControllerName = "BrowserController";
		
		internal const string PreviewContentControllerName = "PreviewContentController";
		
		public static IGenericContentControllerMetadata BrowserContentController(this GenericContentControllers controllers)
		{
			IGenericContentControllerMetadata metadata;
			
			// The lookup's success flag is ignored, so the caller receives whatever the out
			// parameter holds after a failed lookup.
			GenericContentControllers.TryGetControllerMetadata(BrowserControllerName, out metadata);
			
			return metadata;
		}
		
		public static IGenericContentControllerMetadata AdvancedContentController(this GenericContentControllers controllers)
		{
			IGenericContentControllerMetadata metadata;
			
			GenericContentControllers.TryGetControllerMetadata(AdvancedControllerName, out metadata);
			
			return metadata;
		}
		
		public static IGenericContentControllerMetadata SimpleContentController(this GenericContentControllers controllers)
		{
			IGenericContentControllerMetadata metadata;
			
			GenericContentControllers.TryGetControllerMetadata(SimpleControllerName, out metadata);
			
			return metadata;
		}
		
		public static IGenericContentControllerMetadata PreviewContentController(this GenericContentControllers controllers)
		{
			IGenericContentControllerMetadata metadata;
			
			GenericContentControllers.TryGetControllerMetadata(PreviewContentControllerName, out metadata);
			
			return metadata;
		}
		
		public static IGenericContentControllerMetadata PreviewContentController(this GenericContentControllers controllers, PreviewContentControlSettings settings)
		{
			IGenericContentControllerMetadata metadata;
			
			GenericContentControllers.TryGetControllerMetadata(PreviewContentControllerName, out metadata);
			
			// Wrapping happens only when the found metadata is a GenericContentControllerMetadata;
			// any other implementation, or an empty result, is returned unchanged and the settings
			// are dropped.
			if (metadata is GenericContentControllerMetadata)
				metadata = new GenericContentControllerMetadata<PreviewContentControlSettings>((GenericContentControllerMetadata)metadata, settings);
						
			return metadata;
		}
	}
}
