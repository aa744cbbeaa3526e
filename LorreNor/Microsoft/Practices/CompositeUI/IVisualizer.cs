using System;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Defines a visualizer component
	/// </summary>
	///<remarks><para>A visualizer can use the <see cref="Builder">cabBuilder</see> and the associated <see cref="WorkItem">RootWorkItem</see>
	/// to load the required modules/components.
	/// </para>
	///</remarks>
	///	<example>The following sample code demonstrates a simple IVisualizer implementation.
	/// <code>public class SmartClientVisualizer : IVisualizer
	///	{
	///		private WorkItem rootWorkItem;
	///		private Builder cabBuilder;
	///		#region IVisualizer Members
	///
	///		public Builder CabBuilder
	///		{
	///			get { return cabBuilder; }
	///		}
	///
	///		public WorkItem RootWorkItem
	///		{
	///			get { return rootWorkItem; }
	///		}
	///
	///		public void Start(WorkItem rootWorkItem, Builder cabBuilder)
	///		{
	///			this.rootWorkItem = rootWorkItem;
	///			this.cabBuilder = cabBuilder;
	///
	///			// Set up the workspace mappings
	///			cabBuilder.BuildUp(rootWorkItem.Items);
	///		}
	///
	///		#endregion
	///	}</code>
	///</example>
	public interface IVisualizer : IDisposable
	{
		/// <summary>
		/// The builder instance used to build new <see cref="WorkItem"/> instances.
		/// </summary>
		/// <value>The instance used to build new work items.</value>
		Builder CabBuilder { get; }

		/// <summary>
		/// The root work item of the application.
		/// </summary>
		WorkItem CabRootWorkItem { get; }

		/// <summary>
		/// Stores the root work item and builder that later appear as CabRootWorkItem and
		/// CabBuilder. Both properties depend on it, so it must run before either is read. In the
		/// sample, the set-up step named Start is this method.
		/// </summary>
		void Initialize(WorkItem cabRootWorkItem, Builder cabBuilder);
	}
}
