/*
 * Describes one parameter of a published node by name and required flag, with a copy method used
 * when PublishedInteractiveWorkPolicy is cloned.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.ComponentModel;

	[Serializable]
	public class NodeParameterInfo
	{
		[Description("Имя параметра.")]
		public string Name { get; set; }

		[Description("Признак, что параметр является обязательным.")]
		public bool Required { get; set; }

		internal NodeParameterInfo MakeClone() { return new NodeParameterInfo { Name = Name, Required = Required }; }
	}
}
