using System;
using System.Diagnostics.CodeAnalysis;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Атрибут для обозначения класса, определяющего общие параметры типа бизнес-операции.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class OperationAttribute : Attribute
	{
		/// <summary>
		/// Creates an new instance of <see cref="OperationAttribute"/>.
		/// </summary>
		/// <param name="name">Имя операции.</param>
		/// <param name="description">Описание операции.</param>
		public OperationAttribute(
			[SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", MessageId = "Name")]
			string name, string description)
		{
			// Inherited = true, so a derived class reports its base class's Name and Description
			// unless it declares its own. Only one is allowed per class.
			Description = description;
			Name = name;
		}

		/// <summary>
		/// Gets or sets имя операции.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", MessageId = "Name")]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets описание операции.
		/// </summary>
		public string Description { get; set; }
	}
}
