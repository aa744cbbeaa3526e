/*
 * Defines a step policy for binding work to a user, with a curator authorization context, a
 * curator structure-context parameter and a manual distribution flag. Validate parses the curator
 * context with AuthorizationPolicy's rules. Only when the owning element also has an
 * AuthorizationPolicy does it require both policies to name the same structure-context parameter.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	[Serializable]
	[ProcessFlowPolicy(Filter="type=Step&ServicingType=ManualCallingServicing&ServicingType=ManualServicing")]
	[Description("Политика привязки к пользователю.")]
	public sealed class LockToUserPolicy : Policy
	{
		[Description("Авторизационный контекст, определяющий куратора задания.")]
		public string CuratorAuthorizationContext { get; set; }
		[Description("Параметр операции, содержащий имя структурного контекста для определения полномочий куратора.")]
		public string CuratorStructContextParameter { get; set; }
		[Description("Признак того, что распределение ПЗ выполняется куратором.")]
		public bool ManualDistribution { get; set; }

		public LockToUserPolicy() : base(nameof(LockToUserPolicy)) { }

		public override void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
		{
			base.Validate(ownerElement, exList);

			string error;
			// Reuses AuthorizationPolicy's parser, so an empty curator context or one without the
			// 'o' prefix is an error here too.
			if (!AuthorizationPolicy.TryParse(CuratorAuthorizationContext, out error))
				exList.Add(new MetadataValidationException(ownerElement,
					$"В политике [{nameof(LockToUserPolicy)}], свойство [{nameof(CuratorAuthorizationContext)}] содержит ошибку. " + error));

			AuthorizationPolicy authorizationPolicy;
            // If the owner has no AuthorizationPolicy, there is nothing to compare and validation
            // ends here.
            if (!ownerElement.TryGetPolicy(out authorizationPolicy)) return;

            // Если присутствует авторизационная политика, то проверяем имя переменной.
            if (!string.Equals(CuratorStructContextParameter, authorizationPolicy.StructContextParameter))
			{
				// The comparison is ordinal and case-sensitive, and null differs from an empty
				// string, so a null value on one policy and an empty one on the other still
				// produce this error.
				exList.Add(new MetadataValidationException(ownerElement,
					$"Для данного шага заданы две политики: [{nameof(LockToUserPolicy)}] и [{nameof(AuthorizationPolicy)}]. " +
					$"В данной комбинации у политик должны совпадать значения свойств [{nameof(AuthorizationPolicy.StructContextParameter)}] и [{nameof(CuratorStructContextParameter)}]. "));
			}
		}
	}
}
