using System;
using System.Globalization;

namespace LanneTra.Configuration
{
	/// <summary>
	/// Методы расширения для работы с переменными конфигурации 
	/// </summary>
	public static class ConfigurationVariableExtensions
	{
		/// <summary>
		/// Попытаться преобразовать в целое число 32-бит со знаком
		/// </summary>
		/// <param name="variable">Преобразуемая переменная конфигурации</param>
		/// <returns>Преобразованная переменная конфигурации</returns>
		public static IConfigurationVariable<int> ParseInt(this IConfigurationVariable<string> variable)
		{
			// A failed source value is never parsed: its error message is passed on to the
			// dependent variable unchanged.
			var value = variable.GetValue();
			if (value.TryGetValue(out string rawValue, out string errorMessage))
			{
				// int.TryParse uses the current culture, so group and sign characters depend on
				// the process locale; values outside the Int32 range fail rather than wrap.
				return int.TryParse(rawValue, out var parsedValue)
					? variable.CreateSuccessDependent(parsedValue)
					: variable.CreateFailedDependent<int>("не удалось преобразовать значение в целое число");
			}

			return variable.CreateFailedDependent<int>(errorMessage);
		}

		/// <summary>
		/// Попытаться преобразовать в целое число 64-бит со знаком
		/// </summary>
		/// <param name="variable">Преобразуемая переменная конфигурации</param>
		/// <returns>Преобразованная переменная конфигурации</returns>
		public static IConfigurationVariable<long> ParseLong(this IConfigurationVariable<string> variable)
		{
			var value = variable.GetValue();
			if (value.TryGetValue(out string rawValue, out string errorMessage))
			{
				// Values outside the Int64 range fail rather than wrap; the parse uses the current
				// culture.
				return long.TryParse(rawValue, out var parsedValue)
					? variable.CreateSuccessDependent(parsedValue)
					: variable.CreateFailedDependent<long>("не удалось преобразовать значение в целое число");
			}

			return variable.CreateFailedDependent<long>(errorMessage);
		}
		
		/// <summary>
		/// Попытаться преобразовать в целое число 64-бит со знаком
		/// </summary>
		/// <param name="variable">Преобразуемая переменная конфигурации</param>
		/// <returns>Преобразованная переменная конфигурации</returns>
		public static IConfigurationVariable<long?> ParseNullableLong(this IConfigurationVariable<string> variable)
		{
			var value = variable.GetValue();
			if (value.TryGetValue(out string rawValue, out string errorMessage))
			{
				// Only the exact lowercase text "null" yields a null value; "NULL", " null" or an
				// empty string go to the numeric parse and fail.
				if (rawValue == "null")
				{
					return variable.CreateSuccessDependent<long?>(null);
				}
				else
				{
					return long.TryParse(rawValue, out var parsedValue)
						? variable.CreateSuccessDependent<long?>(parsedValue)
						: variable.CreateFailedDependent<long?>("не удалось преобразовать значение в целое число");
				}
			}

			return variable.CreateFailedDependent<long?>(errorMessage);
		}
		
		/// <summary>
		/// Попытаться преобразовать в интервал времени
		/// </summary>
		/// <param name="variable">Преобразуемая переменная конфигурации</param>
		/// <returns>Преобразованная переменная конфигурации</returns>
		public static IConfigurationVariable<TimeSpan> ParseTimeSpan(this IConfigurationVariable<string> variable)
		{
			var value = variable.GetValue();
			if (value.TryGetValue(out string rawValue, out string errorMessage))
			{
				// Invariant culture is tried first, so "01:30:00" gives 1 h 30 min; the ru-RU
				// parse runs only when that fails and accepts that culture's decimal separator in
				// fractional seconds.
				bool parsed = TimeSpan.TryParse(rawValue, CultureInfo.InvariantCulture, out var parsedValue);
				if (!parsed)
				{
					parsed = TimeSpan.TryParse(rawValue, CultureInfo.GetCultureInfo("ru-RU"), out parsedValue);
				}
				return parsed
					? variable.CreateSuccessDependent(parsedValue)
					: variable.CreateFailedDependent<TimeSpan>("не удалось преобразовать значение в TimeSpan");
			}

			return variable.CreateFailedDependent<TimeSpan>(errorMessage);
		}


		/// <summary>
		/// Попытаться преобразовать в логическое значение true | false
		/// </summary>
		/// <param name="variable">Преобразуемая переменная конфигурации</param>
		/// <returns>Преобразованная переменная конфигурации</returns>
		public static IConfigurationVariable<bool> ParseBool(this IConfigurationVariable<string> variable)
		{
			var value = variable.GetValue();
			if (value.TryGetValue(out string rawValue, out string errorMessage))
			{
				// bool.TryParse accepts only "true" or "false" in any letter case, with
				// surrounding white space allowed; "1", "yes" and "on" fail.
				return bool.TryParse(rawValue, out var parsedValue)
					? variable.CreateSuccessDependent(parsedValue)
					: variable.CreateFailedDependent<bool>("не удалось преобразовать значение в bool");
			}

			return variable.CreateFailedDependent<bool>(errorMessage);
		}

		/// <summary>
		/// Ограничить значение диапазоном
		/// </summary>
		/// <typeparam name="T">Тип значения</typeparam>
		/// <param name="val">Значение</param>
		/// <param name="min">Минимальное значение диапазона включительно</param>
		/// <param name="max">Максимальное значение диапазона включительно</param>
		/// <returns>Ограниченное значение</returns>
		public static T Clamp<T>(this T val, T min, T max)
			where T : IComparable<T>
		{
			// If min is greater than max, a value below min returns min, so the result can be
			// above max. Example: 5.Clamp(1, 10) is 5, 0.Clamp(1, 10) is 1, 12.Clamp(1, 10) is 10.
			if (val.CompareTo(min) < 0)
			{
				return min;
			}
			else if (val.CompareTo(max) > 0)
			{
				return max;
			}

			return val;
		}
	}
}
