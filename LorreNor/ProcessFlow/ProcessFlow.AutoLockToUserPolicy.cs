/*
 * Declares a port-level policy that names the operation parameter carrying a user identifier.
 * After the base checks, it reports a validation error when that parameter name is missing.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	[Serializable]
	[ProcessFlowPolicy(Filter="type=Port")]
	[Description("Политика автоматической привязки ПЗ к пользователю по его идентификатору (SID), заданному в параметре сообщения.")]
	public sealed class AutoLockToUserPolicy : Policy
	{
		[Description("Параметр операции, содержащий идентификатор пользователя.")]
		public string UserIdentifierParameter { get; set; }

		public AutoLockToUserPolicy() : base(nameof(AutoLockToUserPolicy)) { }

		public override void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
		{
			base.Validate(ownerElement, exList);

			// A name made only of whitespace counts as missing, the same as null or empty.
			if (string.IsNullOrWhiteSpace(UserIdentifierParameter))
				exList.Add(new MetadataValidationException(ownerElement,
					$"В политике [{nameof(AutoLockToUserPolicy)}], не задано обязательное свойство [{nameof(UserIdentifierParameter)}]."));
		}
	}
}
