/*
 * Defines a model-level policy that gives a model's validity period as two date strings plus a
 * successor address, and parses those strings into DateTime values. Both dates accept dd.MM.yyyy;
 * the start also accepts MinDate, and the end accepts MinDate or MaxDate. Validate reports each
 * parse failure and the order check separately, while TryParseDates stops at the first failure and
 * returns one message.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;

	[Serializable]
	[ProcessFlowPolicy(Filter="type=Model")]
	[Description("Политика, предназначенная для описания периода действия операционных моделей.")]
	public sealed class ModelLifecyclePolicy : Policy
	{
		[Description("Дата начала периода действия модели.\n" +
			"Константы: MinDate - модель действует сразу после инсталляции. " +
			"Формат для задания точной даты: dd.MM.yyyy")]
		public string StartDate { get; set; }
		[Description("Дата окончания периода действия модели.\n" +
			"Константы: MinDate - период действия модели завершён, MaxDate - продолжительность периода действия не ограничена. " +
			"Формат для задания точной даты: dd.MM.yyyy")]
		public string EndDate { get; set; }
		[Description("Адрес модели-преемника (новой версии модели).")]
		public string SuccessorAddress { get; set; }

		public ModelLifecyclePolicy() : base(nameof(ModelLifecyclePolicy)) { }

		public override void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
		{
			base.Validate(ownerElement, exList);

			string error;
			DateTime startDate, endDate;

			if (!TryParseStartDate(out startDate, out error))
			{
				exList.Add(new MetadataValidationException(ownerElement, error));
			}

			if (!TryParseEndDate(out endDate, out error))
			{
				exList.Add(new MetadataValidationException(ownerElement, error));
			}

			// This check runs even after a parse failure, and a failed parse yields MinValue. So a
			// valid start with an unparsable end gives two errors, while an unparsable start with
			// a valid end gives only one.
			if (endDate < startDate)
			{
				exList.Add(new MetadataValidationException(ownerElement,
					$"В политике [{nameof(ModelLifecyclePolicy)}], некорректно задано [{nameof(StartDate)}] и/или [{nameof(EndDate)}], " +
					$"т.к. конечное время оказалось меньше начального."));
			}
		}

		public bool TryParseStartDate(out DateTime date, out string errorMessage)
		{
			if (string.IsNullOrWhiteSpace(StartDate))
			{
				date = DateTime.MinValue;
				errorMessage = $"В политике [{nameof(ModelLifecyclePolicy)}], не задано или задно пробельными символами обязательное свойство [{nameof(StartDate)}].";
				return false;
			}

			// Only the exact, case-sensitive text MinDate counts as the constant; 'mindate' falls
			// through to the date parse and fails there.
			if (StartDate == "MinDate")
			{
				date = DateTime.MinValue;
				errorMessage = null;
				return true;
			}

			// The dots are literal in the pattern, so other separators fail. AssumeLocal marks the
			// parsed value as local time.
			if (!DateTime.TryParseExact(StartDate, "dd.MM.yyyy", null, DateTimeStyles.AssumeLocal, out date))
			{
				date = DateTime.MinValue;
				errorMessage = $"В политике [{nameof(ModelLifecyclePolicy)}], некорректно задано свойство [{nameof(StartDate)}], " +
					$"не удалось разобрать дату по шаблону [dd.MM.yyyy].";
				return false;
			}

			errorMessage = null;
			return true;
		}

		public bool TryParseEndDate(out DateTime date, out string errorMessage)
		{
			if (string.IsNullOrWhiteSpace(EndDate))
			{
				date = DateTime.MinValue;
				errorMessage = $"В политике [{nameof(ModelLifecyclePolicy)}], не задано или задно пробельными символами обязательное свойство [{nameof(EndDate)}].";
				return false;
			}

			// MinDate as the end marks the period as already over. With a MinDate start it still
			// passes the order check, because equal dates are allowed.
			if (EndDate == "MinDate")
			{
				date = DateTime.MinValue;
				errorMessage = null;
				return true;
			}

			// MaxDate becomes DateTime.MaxValue, which no start date can exceed, so an open-ended
			// period always passes the order check.
			if (EndDate == "MaxDate")
			{
				date = DateTime.MaxValue;
				errorMessage = null;
				return true;
			}

			if (!DateTime.TryParseExact(EndDate, "dd.MM.yyyy", null, DateTimeStyles.AssumeLocal, out date))
			{
				date = DateTime.MinValue;
				errorMessage = $"В политике [{nameof(ModelLifecyclePolicy)}], некорректно задано свойство [{nameof(EndDate)}], " +
					$"не удалось разобрать дату по шаблону [dd.MM.yyyy].";
				return false;
			}

			errorMessage = null;
			return true;
		}

		/// <summary>
		/// Parses the start, then the end, then checks their order, returning the first failure's
		/// message. The end is parsed only after the start succeeds, which is why parsedEndDate is
		/// set to MinValue by hand on the first failure path.
		/// </summary>
		public bool TryParseDates(out DateTime parsedStartDate, out DateTime parsedEndDate, out string errorMessage)
		{
			if (!TryParseStartDate(out parsedStartDate, out errorMessage))
			{
				parsedEndDate = DateTime.MinValue;
				return false;
			}

			if (!TryParseEndDate(out parsedEndDate, out errorMessage))
				return false;

			// Equal dates pass; only an end strictly earlier than the start fails.
			if (parsedEndDate < parsedStartDate)
			{
				errorMessage = $"В политике [{nameof(ModelLifecyclePolicy)}], некорректно задано [{nameof(StartDate)}] и/или [{nameof(EndDate)}], " +
					$"т.к. конечное время оказалось меньше начального.";
				return false;
			}

			return true;
		}
	}
}
