namespace LorreNor.ProcessFlow.Healers
{
    using System;
    using Catalog;

	/// <summary>
	/// Класс, содержащий полную информацию для запуска healer
	/// </summary>
	public class HealerEnqueueDescription
	{
		/// <summary>
		/// Конструктор HealerEnqueueDescription для запуска healer по идентификатору пациента
		/// </summary>
		/// <param name="healerAddress">Адрес healer</param>
		/// <param name="patientType">The patient type.</param>
		/// <param name="patientId">Идентификатор рабочего процесса или операции</param>
		public HealerEnqueueDescription(CatalogAddress healerAddress, PatientType patientType, Guid patientId)
		{
			// Each constructor sets only one of PatientId and PatientKey, and the other stays
			// null. Guid.Empty or 0 still counts as set, and patientType is taken as given.
			if (healerAddress == null)
				throw new ArgumentNullException("healerAddress");

			HealerAddress = healerAddress;
			PatientType = patientType;
			PatientId = patientId;
		}

		/// <summary>
		/// Конструктор HealerEnqueueDescription для запуска healer по ключу пациента
		/// </summary>
		/// <param name="healerAddress">Адрес healer</param>
		/// <param name="patientType">The patient type.</param>
		/// <param name="patientKey">Ключ рабочего процесса или операции</param>
		public HealerEnqueueDescription(CatalogAddress healerAddress, PatientType patientType, long patientKey)
		{
			if (healerAddress == null)
				throw new ArgumentNullException("healerAddress");

			HealerAddress = healerAddress;
			PatientType = patientType;
			PatientKey = patientKey;
		}

		/// <summary>
		/// Ключ родительского healer
		/// </summary>
		public long ParentHealerKey
		{
			// Stays 0 unless set within this assembly.
			get; internal set;
		}

		/// <summary>
		/// Адрес healer
		/// </summary>
		public CatalogAddress HealerAddress
		{
			get; private set;
		}

		/// <summary>
		/// Тип process-flow экземпляра.
		/// </summary>
		public PatientType PatientType
		{
			get; private set;
		}

		/// <summary>
		/// Идентификатор рабочего процесса или операции, для которого происходит запуск.
		/// </summary>
		public Guid? PatientId
		{
			get; private set;
		}

		/// <summary>
		/// Ключ рабочего процесса или операции, для которого происходит запуск
		/// </summary>
		public long? PatientKey
		{
			get; private set;
		}

		/// <summary>
		/// Optional.
		/// Локальное описание процесса запуска healer.
		/// </summary>
		public string Description
		{
			// Both descriptions are optional and stay null unless set.
			get; set;
		}

		/// <summary>
		/// Optional.
		/// Краткое локальное описание процесса запуска healer.
		/// </summary>
		public string ProgressDescription
		{
			get; set;
		}
	}	
}
