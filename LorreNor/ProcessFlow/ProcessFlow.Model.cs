namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Root of a process graph. It nests as a submodel step inside another model, or sits under a
	/// ModelVersion that supplies its version.
	/// </summary>
	[Serializable]
	public sealed class Model : StepBase
	{
		/// <summary>
		/// Property accessors are not serialized and are rebuilt in UpdatePropertiesCacheOverride,
		/// so they exist again after deserialization.
		/// </summary>
		[NonSerialized]
		private Lazy<Property> namespaceProperty;
		[NonSerialized]
		private Lazy<Property> versioningHealerAddressProperty;

		/// <summary>
		/// Шаги бизнес-процесса.
		/// </summary>
		public IEnumerable<StepBase> StepList => this.GetTypedChilds<StepBase>(ScanScope.InCurrent);

		/// <summary>
		/// Соединения шагов процесса.
		/// </summary>
		public IEnumerable<Connector> ConnectorList => this.GetTypedChilds<Connector>(ScanScope.InCurrent);

		public IEnumerable<ActivateModelPort> ActivateModelPortList => this.GetTypedChilds<ActivateModelPort>(ScanScope.InCurrent);

		public IEnumerable<CallModelPort> CallModelPortList => this.GetTypedChilds<CallModelPort>(ScanScope.InCurrent);

		public IEnumerable<TypeDefinition> TypeDefinitions => this.GetTypedChilds<TypeDefinition>(ScanScope.InCurrent);

		public override ElementType ElementType => ElementType.Model;

		/// <summary>
		/// Пространство имен для класса модели.
		/// </summary>
		public string Namespace
		{
			get => GetPropertyValue<string>(namespaceProperty);
			internal set => SetPropertyValue(namespaceProperty, value);
		}

		/// <summary>
		/// Collects operations from simple steps in this model and, recursively, in every nested
		/// submodel. Union drops repeated operations.
		/// </summary>
		internal IEnumerable<OperationElement> InnerOperationList =>
			StepList.OfType<SimpleStep>().Select(step => step.OperationElement).Union(
				StepList.OfType<Model>().SelectMany(submodel => submodel.InnerOperationList));

		/// <summary>
		/// Версия бизнес-процесса.
		/// </summary>
		public Version ModelVersion
		{
			get
			{
				// A model that is not directly under a ModelVersion reports version 1.0.
				var parentVersion = Parent as ModelVersion;

				return parentVersion == null ? new Version(1, 0) : parentVersion.VersionValue;
			}
		}

		/// <summary>
		/// Адрес модели, содержащей описание множества адресов типов и операций модели.
		/// </summary>
		public string VersioningHealerAddress
		{
			get => GetPropertyValue<string>(versioningHealerAddressProperty);
			internal set => SetPropertyValue(versioningHealerAddressProperty, value);
		}

		private Property NamespaceFactory() => PropertyFactory<string>(nameof(Namespace), string.Empty);

		private Property VersioningHealerAddressFactory() => PropertyFactory<string>(nameof(VersioningHealerAddress), string.Empty);

		/// <summary>
		/// Empty or whitespace Namespace and VersioningHealerAddress are left out of serialized
		/// output; all other properties follow the base rule.
		/// </summary>
		protected override bool ShouldSerializeProperty(string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
				case nameof(Namespace):
				case nameof(VersioningHealerAddress):
					return !string.IsNullOrWhiteSpace(propertyValue as string);
			}

			return base.ShouldSerializeProperty(propertyName, propertyValue);
		}

		/// <summary>
		/// Перемещает типы сообщений из вложенных моделей портов в корневую модель версии модели. Остальные элементы остаются без изменений.
		/// </summary>
		internal void MoveMessageTypesToRootModel()
		{
			// Climbs through parent models to find the top model that receives the message
			// types. A model whose parent is not a Model is its own root.
			MetadataElement rootModel = this;
			while (rootModel.Parent is Model _) { rootModel = rootModel.Parent; /* для модели версии ищем корневую модель. */ }

			// The cast assumes the element reached above is a Model.
			var root = (Model)rootModel;

			// Root types are listed first, so nested types with the same name, ignoring case, map
			// onto an existing root type instead of creating a copy.
			var rootMessageTypes = root.GetTypedChilds<MessageType>(ScanScope.InCurrent).ToList();
			var allMessageTypes = root.GetTypedChilds<MessageType>(ScanScope.InDescendant).ToArray();

			var messageTypeIdDictionary = new Dictionary<Guid, Guid>();
			// Перемещает типы сообщений из вложенных моделей в корневую модель. Соединяем типы с одинаковыми именами во время перемещения.
			foreach (var messageType in allMessageTypes)
			{
				// Name matching ignores case. "Order" in a submodel and "ORDER" in the root become
				// one type.
				var typeInRoot = rootMessageTypes.FirstOrDefault(type => string.Equals(type.Name, messageType.Name, StringComparison.OrdinalIgnoreCase));
				if (typeInRoot == null)
				{
					// A root copy gets a new Id, so references must be remapped through the
					// dictionary below.
					var clone = new MessageType {Id = Guid.NewGuid(), Name = messageType.Name};
					root.Add(clone);
					rootMessageTypes.Add(clone);

					typeInRoot = clone;
				}

				// The first mapping found for an Id is kept, and later duplicates are ignored.
				if (!messageTypeIdDictionary.ContainsKey(messageType.Id))
					messageTypeIdDictionary.Add(messageType.Id, typeInRoot.Id);
			}

			// Удаляем перенесенные типы сообщений из вложенных моделей.
			var models = root.GetTypedChilds<Model>(ScanScope.InCurrent | ScanScope.InDescendant);
			// The root is included here, so the root's own types are removed as well.
			foreach (var model in models)
			{
				// Copied to an array first because removing from InternalChildren while
				// enumerating it would break the enumeration.
				var typesToRemove = model.GetTypedChilds<MessageType>(ScanScope.InCurrent).ToArray();
				foreach (var messageType in typesToRemove)
					model.InternalChildren.Remove(messageType);
			}

			// Копируем ссылки на перемещенные из вложенных моделей в корневую модель типы сообщений в соединениях.
			var connectors = root.GetTypedChilds<Connector>(ScanScope.InDescendant);
			foreach (var connector in connectors)
			{
				// Connectors whose type Id is not in the map keep their current reference.
				if (!messageTypeIdDictionary.TryGetValue(connector.MessageTypeId, out var newMessageTypeId)) continue;

				connector.MessageTypeId = newMessageTypeId;
			}

			// Копируем ссылки на перемещенные из вложенных моделей в корневую модель типы сообщений в портах.
			var ports = root.GetTypedChilds<Port>(ScanScope.InDescendant);
			foreach (var port in ports)
			{
				if (!messageTypeIdDictionary.TryGetValue(port.MessageTypeId, out var newMessageTypeId)) continue;

				port.MessageTypeId = newMessageTypeId;
			}
		}

		/// <summary>
		/// Runs the base first, then recreates the lazy property accessors. The factories run only
		/// on first access.
		/// </summary>
		protected override void UpdatePropertiesCacheOverride()
		{
			base.UpdatePropertiesCacheOverride();

			namespaceProperty = new Lazy<Property>(NamespaceFactory);
			versioningHealerAddressProperty = new Lazy<Property>(VersioningHealerAddressFactory);
		}

		protected override void Validate(List<MetadataValidationException> exList)
		{
			base.Validate(exList);

			// Only changes the wording of the error text, model versus submodel.
			var isRootModel = OperationModelHelper.IsRootModel(this);

			// A model with neither steps nor connectors is reported as empty.
			if (!ConnectorList.Any() && !StepList.Any()) // IsEmpty
				exList.Add(new MetadataValidationException(this, $"Пустые {(isRootModel ? "модели" : "подмодели")} не допускаются."));

			var modelInPortIds = InPortList.Select(inPort => inPort.Id).ToArray();
			// When the model has input ports, at least one connector must lead from one of them
			// into an activating InPort.
			if (modelInPortIds.Length > 0 &&
				!ConnectorList.Any(con => modelInPortIds.Contains(con.FromPortId) &&
							con.ToPort is InPort inPort && inPort.Activation))
			{
				exList.Add(new MetadataValidationException(this, $"Хотя бы один из входных портов модели или подмодели должен быть соединен с активационным портом."));
			}
		}
	}
}
