/*
 * Serializes one content object with a fresh context, so ids restart at 0 for every call.
 */
namespace LorreNor.GenericPlatform.Entities
{
	internal class ContentSerializer
	{
		internal void Serialize(IContentSerializable content)
		{
			var serializationContext = new ContentSerializationContext();
			var serializationInfo = content.GetSerializationInfo(serializationContext);
			IContetSerializationWriter contetSerializationWriter = null;
			serializationInfo.Serialize(serializationContext, contetSerializationWriter);
		}
	}
}
