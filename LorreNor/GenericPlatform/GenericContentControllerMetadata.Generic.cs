/*
 * Adds a typed settings value to controller metadata, so that each context it creates carries
 * those settings. The constructor copies every descriptive field from an existing metadata object.
 */
namespace LorreNor.GenericPlatform
{
	using System;


	[Serializable]
	sealed class GenericContentControllerMetadata<TSettings> : GenericContentControllerMetadata
	{
		private readonly TSettings settings;


		public GenericContentControllerMetadata(GenericContentControllerMetadata primaryMetadata, TSettings settings)
			: base(primaryMetadata.Name, primaryMetadata.UnitAddress, primaryMetadata.MasterTypeName, primaryMetadata.ModelTypeName, primaryMetadata.ContextTypeName, primaryMetadata.Description, primaryMetadata.UnitDescriptor)
		{
			this.settings = settings;
		}

		public override bool TryCreateContext(out GenericContentControllerContext controllerContext, out Exception exception)
		{
			var result = base.TryCreateContext(out controllerContext, out exception);

			// The check is on the context, not the result. The base gives a non-null context only
			// on success, so a failure passes through unchanged.
			if (controllerContext != null)
			{
				// Stored under the key "settings" in the context's private parameters.
				controllerContext.PrivateParameters.SetValue<TSettings>("settings", settings);
			}

			return result;
		}
	}
}
