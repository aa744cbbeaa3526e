/*
 * Defines a step policy that holds an authorization context string and an optional
 * structure-context setting, and checks that context during metadata validation. Validate first
 * runs the base checks, then passes AuthorizationContext to TryParse and turns any parse error
 * into a single validation exception. TryParse is internal and static, so LockToUserPolicy applies
 * the same rules to its curator context.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	[Serializable]
	[ProcessFlowPolicy(Filter = "type=Step&ServicingType=ManualCallingServicing&ServicingType=ManualServicing")]
	[Description("Авторизационная политика.")]
	public sealed class AuthorizationPolicy : Policy
	{
		[Description("Авторизационный контекст вида o:Subsystem1.Operation1. Не более 99 символов.")]
		public string AuthorizationContext { get; set; }
		private bool applyStructureContext;
		[Description("Признак, указывающий, что будет применяться структурный контекст.")]
		public bool ApplyStructureContext
		{
			// Reads as true whenever StructContextParameter is non-empty, even if the stored flag
			// is false, so assigning false has no visible effect while a parameter name is set.
			get => applyStructureContext || !string.IsNullOrEmpty(StructContextParameter);
			set => applyStructureContext = value;
		}
		[Description("Параметр операции, содержащий имя структурного контекста.")]
		public string StructContextParameter { get; set; }

		public AuthorizationPolicy() : base(nameof(AuthorizationPolicy)) { }

		public override void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
		{
			base.Validate(ownerElement, exList);

			string error;
			if (!TryParse(AuthorizationContext, out error))
				exList.Add(new MetadataValidationException(ownerElement, $"В авторизационной политике [{nameof(AuthorizationPolicy)}], свойство [{nameof(AuthorizationContext)}] содержит ошибку. " + error));
		}

		/// <summary>
		/// Prefixes the parser recognizes, compared case-insensitively. Being listed is not enough
		/// to pass, because the last check in TryParse accepts only 'o'.
		/// </summary>
		private static readonly string[] Prefixes = {"r", "t", "o"};

		/// <summary>
		/// Splits the context at the first ':' and the next '.', stopping the subject at a later
		/// ';' if one exists. For example, 'o:Sub1.Op1;' yields prefix 'o', subsystem 'Sub1' and
		/// subject 'Op1', and succeeds. Checks run in this order: blank, over 99 characters,
		/// missing delimiter, empty name, unknown prefix, non-operation prefix. The first failure
		/// sets error and returns false.
		/// </summary>
		internal static bool TryParse(string context, out string error)
		{
			error = null;

			if (string.IsNullOrWhiteSpace(context))
			{
				error = "Cтрока авторизационного контекста не может быть пустой.";
				return false;
			}

			if (context.Length > 99)
			{
				error = "Cтрока авторизационного контекста не может быть длинее 99 символов.";
				return false;
			}

			var indexOfFormatDelimitier = context.IndexOf(':');
			// If ':' is absent, the search starts at index 0 instead of throwing, and the negative
			// index is caught by the delimiter check below.
			var indexOfSubjectDelimitier = context.IndexOf('.', indexOfFormatDelimitier + 1);
			var indexOfTrailingSeparator = context.IndexOf(';', indexOfSubjectDelimitier + 1); /* Удаляем символ ';' в конце (в том случае, если он есть) */

			if (indexOfFormatDelimitier < 0 || indexOfSubjectDelimitier < 0)
			{
				error = $"Не удалось разобрать контекст авторизации '{context}', не найден один из символов (':', '.').";
				return false;
			}

			// An empty prefix, as in ':Sub.Op', gets past the name checks and fails at the prefix
			// check.
			var prefix = context.Substring(0, indexOfFormatDelimitier);
			var subsystemName = context.Substring(indexOfFormatDelimitier + 1, indexOfSubjectDelimitier - indexOfFormatDelimitier - 1);
			var subjectName = indexOfTrailingSeparator < 0 ?
				context.Substring(indexOfSubjectDelimitier + 1) : context.Substring(indexOfSubjectDelimitier + 1, indexOfTrailingSeparator - indexOfSubjectDelimitier - 1);

			if (subsystemName.Length == 0 || subjectName.Length == 0)
			{
				error = $"Не удалось разобрать контекст авторизации '{context}', одно из имен не задано.";
				return false;
			}
			if (!Prefixes.Contains(prefix, StringComparer.OrdinalIgnoreCase))
			{
				error = $"Контекст авторизации '{context}' имеет неизвестный префикс: '{prefix}', допустимые префиксы (r, t, o).";
				return false;
			}
			// 'r' and 't' pass the previous check but are rejected here, so only operation
			// contexts are accepted.
			if (!string.Equals(prefix, "o", StringComparison.OrdinalIgnoreCase))
			{
				error = $"Контекст авторизации '{context}' недопустим, т.к. разрешены только контексты операции (префикс 'o').";
				return false;
			}

			return true;
		}
	}
}
