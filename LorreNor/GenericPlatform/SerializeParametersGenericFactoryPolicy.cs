/*
 * Marker policy whose presence makes GenericFactoryInstance.CreateInstance copy constructor
 * arguments through serialization.
 */
namespace LorreNor.GenericPlatform
{
	internal sealed class SerializeParametersGenericFactoryPolicy : GenericFactoryPolicy
	{
		public static readonly SerializeParametersGenericFactoryPolicy Instance = new SerializeParametersGenericFactoryPolicy();

		public SerializeParametersGenericFactoryPolicy()
		{
		}
	}
}
