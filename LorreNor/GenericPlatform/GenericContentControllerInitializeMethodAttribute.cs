namespace LorreNor.GenericPlatform
{
	using System;


	/// <summary>
	/// Маркирует метод, как отвественный за конфигурирование контроллера.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	sealed class GenericContentControllerInitializeMethodAttribute : Attribute
	{
	}
}
