/*
 * Defines a step policy that lists extra attributes to show in the operation list, with a deep
 * clone and validation of that list. Validation stops early when the list is null or empty.
 * Otherwise it checks every entry for a parameter name, a header and a name not already seen, and
 * collects all errors instead of stopping at the first.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	[Serializable]
	[ProcessFlowPolicy(Filter = "type=Step&ServicingType=ManualCallingServicing&ServicingType=ManualServicing")]
	[Description("Политика, определяющая перечень дополнительных атрибутов, отображаемых в списке операций.")]
	public sealed class CustomAttributePolicy : Policy
	{
		public CustomAttributePolicy() : base(nameof(CustomAttributePolicy))
		{
			// Starts with an empty list, which MakeCloneOverride relies on when it calls AddRange
			// on a fresh instance. The private setter keeps outside code from replacing the list.
			CustomAttributeList = new List<CustomAttributeInfo>();
		}

		[Description("Перечень дополнительных атрибутов, отображаемых в списке операций.")]
		[Editor("Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor", "Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor")]
		public List<CustomAttributeInfo> CustomAttributeList { get; private set; }

		protected override Policy MakeCloneOverride()
		{
			var result = new CustomAttributePolicy();
			// Copies each entry through MakeClone, so editing the clone's list or its entries
			// leaves this policy unchanged.
			result.CustomAttributeList.AddRange(CustomAttributeList.Select(a => a.MakeClone()));
			return result;
		}

		public override void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
		{
			base.Validate(ownerElement, exList);

			if (CustomAttributeList == null || CustomAttributeList.Count == 0)
			{
				exList.Add(new MetadataValidationException(ownerElement,
				$"В политике [{nameof(CustomAttributePolicy)}], не задано ни одного дополнительного атрибута. " +
				$"Политика должна быть удалена."));

				return;
			}

			// The set is case-insensitive, so 'Amount' and 'AMOUNT' count as duplicates. Blank
			// names are added as well, so two entries with the same blank value also produce a
			// duplicate error besides the missing-name errors.
			var attributesIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (var ai in CustomAttributeList)
			{
				if (string.IsNullOrWhiteSpace(ai.ParameterName))
					exList.Add(new MetadataValidationException(ownerElement,
						$"В политике [{nameof(CustomAttributePolicy)}], для одной из записей не указано имя параметра в которое будет копироваться значение из контеста сообщения. " +
						$"Имя параметра должно быть задано."));

				if (string.IsNullOrWhiteSpace(ai.AttributeHeader))
					exList.Add(new MetadataValidationException(ownerElement,
						$"В политике [{nameof(CustomAttributePolicy)}], для одной из записей не указано краткое дружественное имя атрибута."));

				if (!attributesIds.Add(ai.ParameterName))
					exList.Add(new MetadataValidationException(ownerElement,
						$"В политике [{nameof(CustomAttributePolicy)}], имя параметра [{ai.ParameterName}] встречается повторно."));
			}
		}
	}
}
