using System;
using System.Collections.Generic;

namespace LorreNor.SecurityAudit
{
	/// <summary>
	/// Настройки аудита события
	/// </summary>
	public class AuditEventSettings
	{
		/// <summary>
		/// Пустой набор настроек, используемый по умолчанию
		/// </summary>
		public static readonly AuditEventSettings Empty =
			new AuditEventSettings(new Dictionary< string, AuditColumnSettings>());

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="trackColumns">Записи о настройках аудита атрибутов</param>
		public AuditEventSettings(IReadOnlyDictionary< string, AuditColumnSettings> trackColumns)
		{
			// The dictionary is stored as given, not copied, so changes made by the caller through
			// another reference are visible here.
			TrackColumns = trackColumns;
		}

		/// <summary>
		/// Настройки аудита атрибутов
		/// </summary>
		public IReadOnlyDictionary<string, AuditColumnSettings> TrackColumns { get; }
	}

	/// <summary>
/// Атрибут, значение которого будет записываться в аудит, и его пользовательское имя
/// </summary>
public class AuditColumnSettings
{
	/// <summary>
	/// Конструктор
	/// </summary>
	/// <param name="sourceColumn">Атрибут сущности, значение которого будет записываться в аудит</param>
	/// <param name="auditAttribute">Пользовательское имя атрибута, записываемого в аудит</param>
	public AuditColumnSettings(string sourceColumn, string auditAttribute)
	{
		// Both names are lower-cased with the invariant culture, so lookups against them must use
		// lower-case keys; a null argument throws NullReferenceException.
		SourceColumn = sourceColumn.ToLowerInvariant();
		AuditAttribute = auditAttribute.ToLowerInvariant();
	}

	/// <summary>
	/// Атрибут сущности, значение которого будет записываться в аудит
	/// </summary>
	public string SourceColumn { get; }

	/// <summary>
	/// Пользовательское имя атрибута, записываемого в аудит
	/// </summary>
	public string AuditAttribute { get; }
}
}
