/*
 * Defines a policy that publishes an interactive work step so it can be called from outside. It
 * lists the parameters the step takes in, the ones it returns, and the ones it returns when its
 * window closes. Each list starts empty, has a private setter, and is deep-copied entry by entry
 * when the policy is cloned.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	[Serializable]
	[ProcessFlowPolicy(Filter = "type=Step&ServicingType=ManualCallingServicing")]
	[Description(" Политика публикующая узел интерактивной работы в списке  публикуемых узлов подсистемы и т.с. дает возможность вызывать данный узел из вне.")]
	public sealed class PublishedInteractiveWorkPolicy : Policy
	{
		/// <summary>
		/// The lists are created here so that MakeCloneOverride can call AddRange on a fresh
		/// instance without null checks.
		/// </summary>
		public PublishedInteractiveWorkPolicy() : base(nameof(PublishedInteractiveWorkPolicy))
		{
			InParameterInfos = new List<NodeParameterInfo>();
			OutParameterInfos = new List<NodeParameterInfo>();
			WindowCloseParameterInfos = new List<NodeParameterInfo>();
		}

		[Description("Информация о входных параметрах.")]
		[Editor("Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor", "Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor")]
		public List<NodeParameterInfo> InParameterInfos { get; private set; }

		[Description("Информация о выходных параметрах.")]
		[Editor("Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor", "Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor")]
		public List<NodeParameterInfo> OutParameterInfos { get; private set; }

		[Description("Информация о возвращаемых параметрах при закрытии окна, связанного с узлом.")]
		[Editor("Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor", "Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor")]
		public List<NodeParameterInfo> WindowCloseParameterInfos { get; private set; }

		protected override Policy MakeCloneOverride()
		{
			// Copies every NodeParameterInfo through MakeClone, so later edits to one policy's
			// lists or entries never show up in the other.
			var result = new PublishedInteractiveWorkPolicy();

			result.InParameterInfos.AddRange(InParameterInfos.Select(i => i.MakeClone()));
			result.OutParameterInfos.AddRange(OutParameterInfos.Select(i => i.MakeClone()));
			result.WindowCloseParameterInfos.AddRange(WindowCloseParameterInfos.Select(i => i.MakeClone()));
			return result;
		}
	}
}
