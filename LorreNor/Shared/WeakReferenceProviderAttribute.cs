using System;

namespace LorreNor.Shared
{
	/// <summary>
	/// Аттрибут, который можно применять для класса, который пользователь хочет получать посредством 
	/// <see cref="IProviderService"/>, но при этом бы и по WeakReference (когда такой сервис возращает сервис по ссылке,
	/// то не создает жесткий ссылочный конейнер, а просто отслеживает используется ли данный сервис кем либо еще)
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class WeakReferenceProviderAttribute : Attribute
	{
		/// <summary>
		/// Only the provider's runtime class is checked, and Inherited is false, so subclasses must
		/// carry the attribute themselves.
		/// </summary>
		public WeakReferenceProviderAttribute()
		{
			
		}
	}
}
