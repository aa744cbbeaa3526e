/*
 * Models the operation behind a simple step: its external address, or whether its code is
 * generated and under which class name, plus its input and output ports. The three settings are
 * stored through lazily created Property objects that UpdatePropertiesCacheOverride rebuilds, and
 * blank strings are left out of serialization. Validate requires a SimpleStep parent and checks
 * that the address or class name matching GenerateCodeForOperation is set. It also requires every
 * port on the operation and on its step to have at most one binding.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	[Serializable]
	public sealed class OperationElement : MetadataElement, IStepIntegrationInfo
	{
		/// <summary>
		/// These Lazy handles are not serialized and stay null until UpdatePropertiesCacheOverride
		/// assigns them.
		/// </summary>
		[NonSerialized]
		private Lazy<Property> operationAddressProperty;
		[NonSerialized]
		private Lazy<Property> generateCodeForOperationProperty;
		[NonSerialized]
		private Lazy<Property> operationClassNameProperty;

		/// <summary>
		/// Свойство, хранящее адрес операции (заполняется только в случае, если шаг не является вызовом внутренней операции).
		/// </summary>
		public string OperationAddress
		{
			get => GetPropertyValue<string>(operationAddressProperty);
			internal set => SetPropertyValue(operationAddressProperty, value);
		}

		/// <summary>
		/// Признак, определяющий, требуется ли генерировать код реализации операции.
		/// </summary>
		public bool GenerateCodeForOperation
		{
			get => GetPropertyValue<bool>(generateCodeForOperationProperty);
			internal set => SetPropertyValue(generateCodeForOperationProperty, value);
		}

		/// <summary>
		/// Свойство, хранящее имя класса реализации операции (заполняется только в случае, если шаг является вызовом внутренней операции).
		/// </summary>
		public string OperationClassName
		{
			get => GetPropertyValue<string>(operationClassNameProperty);
			internal set => SetPropertyValue(operationClassNameProperty, value);
		}

		public IEnumerable<InPort> InPortList => this.GetTypedChilds<InPort>(ScanScope.InCurrent);

		public IEnumerable<OutPort> OutPortList => this.GetTypedChilds<OutPort>(ScanScope.InCurrent);

		/// <summary>
		/// Возвращает список портов операций, совпадающих с портами шага (без исключений для шагов с контекстной миграцией).
		/// </summary>
		public IEnumerable<Port> BorderPortList => this.GetTypedChilds<Port>(ScanScope.InCurrent);

		/// <summary>
		/// Explicit interface member that returns this element itself; it is reachable only through
		/// IStepIntegrationInfo.
		/// </summary>
		MetadataElement IStepIntegrationInfo.ThisElement => this;

		/// <summary>
		/// Each factory supplies the property name and the default used when its Lazy is first
		/// read: an empty string for the two texts and false for the flag.
		/// </summary>
		private Property OperationAddressFactory() => PropertyFactory<string>(nameof(OperationAddress), string.Empty);

		private Property GenerateCodeForOperationFactory() => PropertyFactory<bool>(nameof(GenerateCodeForOperation), false);

		private Property OperationClassNameFactory() => PropertyFactory<string>(nameof(OperationClassName), string.Empty);

		protected override bool ShouldSerializeProperty(string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
				case nameof(OperationAddress):
				case nameof(OperationClassName):
					// Null, empty or whitespace values are not written. GenerateCodeForOperation
					// falls through to the base rule.
					return !string.IsNullOrWhiteSpace(propertyValue as string);
			}

			return base.ShouldSerializeProperty(propertyName, propertyValue);
		}

		protected override void UpdatePropertiesCacheOverride()
		{
			base.UpdatePropertiesCacheOverride();

			// Each call creates new Lazy wrappers, so earlier Property instances are dropped and
			// rebuilt on next access.
			operationAddressProperty = new Lazy<Property>(OperationAddressFactory);
			generateCodeForOperationProperty = new Lazy<Property>(GenerateCodeForOperationFactory);
			operationClassNameProperty = new Lazy<Property>(OperationClassNameFactory);
		}

		protected override void Validate(List<MetadataValidationException> exList)
		{
			base.Validate(exList);

			var step = Parent as SimpleStep;
			if (step == null)
			{
				exList.Add(new MetadataValidationException(this, $"Родительским элементом для операции должен быть шаг бизнес-процесса."));
				// Returns early because the remaining checks read the step's ports and would fail
				// on a null step.
				return;
			}

			// The flag decides which field is required: an external call needs OperationAddress,
			// and generated code needs OperationClassName. The address check treats only null or
			// empty as missing, while the class name check also rejects whitespace.
			if (!GenerateCodeForOperation && string.IsNullOrEmpty(OperationAddress))
				exList.Add(new MetadataValidationException(this, $"Для шагов вызова внешней операции поле [OperationAddress] должно быть инициализировано."));

			if (GenerateCodeForOperation && string.IsNullOrWhiteSpace(OperationClassName))
				exList.Add(new MetadataValidationException(this, $"Для генерации кода операции поле [OperationClassName] должно быть инициализировано."));

			// Skip(1).Any() is true once a port has two or more bindings, without counting the
			// whole list. One error is added for each such port.
			exList.AddRange(InPortList.Where(p => p.BindingList.Skip(1).Any()).Select(p => new MetadataValidationException(this, $"Входной порт [{p.Name}] операции не должен иметь более одной связи с входными портами шага.")));
			exList.AddRange(OutPortList.Where(p => p.BindingList.Skip(1).Any()).Select(p => new MetadataValidationException(this, $"Выходной порт [{p.Name}] операции не должен иметь более одной связи с выходными портами шага.")));

			// Applies the same at-most-one-binding rule to the parent step's own input and output
			// ports.
			exList.AddRange(step.InPortList.Where(p => p.BindingList.Skip(1).Any()).Select(p => new MetadataValidationException(this, $"Входной порт [{p.Name}] шага не должен иметь более одной связи с входными портами операции.")));
			exList.AddRange(step.OutPortList.Where(p => p.BindingList.Skip(1).Any()).Select(p => new MetadataValidationException(this, $"Выходной порт [{p.Name}] шага не должен иметь более одной связи с выходными портами операции.")));
		}
	}
}
