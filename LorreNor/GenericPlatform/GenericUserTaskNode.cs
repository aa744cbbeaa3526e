using LorreNor.Shared;
using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Описывает базовый класс, реализующий диспетчер пользовательских задач.
	/// Любой диспетчер может иметь собственные под-диспетчеры (иначе говоря, "папки", "под-папки").
	/// Любой диспетчер может так же значится под-диспетчером, за исключением конечных диспетчеров (узлов), которые
	/// могут обрабатывать пользовательские задачи.
	/// Связи между диспетчерами осуществляется за счет объявления параметра "папка" в атрибуте инициализации
	/// диспетчера (экземпляра класса <see cref="GenericUserTaskController" />).
	/// </summary>
	[System.Diagnostics.DebuggerDisplayAttribute("GUT-Node: {this.GetDescriptor()}")]
	public abstract class GenericUserTaskNode : GenericUserTask
	{
		private GenericUserTaskNodeMode nodeMode;
		private string tooltip;

		/// <summary>
		/// Возвращает имя файл-узела, который отвечает за диспетчеризацию текущей пользовательской задачи.
		/// </summary>
		public abstract string NodeName { get; }

		internal abstract PublishedGenericUserTaskNode PublishedNode { get; }

		/// <summary>
		/// Lifetime context and node mode are required; the tooltip starts empty rather than null.
		/// </summary>
		internal GenericUserTaskNode(GenericUserTaskNodesLifetimeContext lifetimeContext,
			GenericUserTask parent, string displayName, string description, int order, GenericUserTaskAvailabilityStatus availabilityStatus, GenericUserTaskPolicy policy, GenericUserTaskNodeMode nodeMode,
			string domainName) : base(parent, displayName, description, order, availabilityStatus, policy)
		{
			DomainName = domainName;
			LifetimeContext = lifetimeContext ?? throw new ArgumentNullException(nameof(lifetimeContext));
			this.nodeMode = nodeMode ?? throw new ArgumentNullException(nameof(nodeMode));
			this.tooltip = string.Empty;
		}

		public string DomainName { get; }

		/// <summary>
		/// Возвращает или задает подсказку, по которой пользователь может понять для чего предназначена данная пользовательская
		/// задача / папка.
		/// </summary>
		public string Tooltip
		{
			get => tooltip;
			set
			{
				if (tooltip != value)
				{
					var old = tooltip;
					tooltip = value;
					GenericUserTaskStorage.Storage.ChangeTooltip(this, old, value);
				}
			}
		}

		internal GenericUserTaskNodesLifetimeContext LifetimeContext { get; }

		/// <summary>
		/// Compared by reference, so an equal but distinct mode instance still counts as a change
		/// and is reported to storage.
		/// </summary>
		internal GenericUserTaskNodeMode NodeMode
		{
			get => nodeMode;
			set
			{
				if (!ReferenceEquals(nodeMode, value))
				{
					var old = nodeMode;
					nodeMode = value;
					GenericUserTaskStorage.Storage.ChangeNodeMode(this, old, value);
				}
			}
		}

		/// <summary>
		/// Возвращает признак того, что текущий экземпляр является папкой (под-папкой).
		/// </summary>
		public override bool IsFolder { get => false; }

		/// <summary>
		/// Used by the debugger display; it reaches through LifetimeContext.Controller.Address, so
		/// it fails if the controller or its address is not yet set. Example: ["Reports"
		/// (Name="rpt" Controller="...")]].
		/// </summary>
		internal virtual string GetDescriptor()
			=> $@"[""{DisplayName}"" (Name=""{NodeName}"" Controller=""{(string)LifetimeContext.Controller.Address}"")]]";
	}
}
