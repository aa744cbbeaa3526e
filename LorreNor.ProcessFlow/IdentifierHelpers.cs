using System;
using LorreNor.GenericPlatform;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Предоставляет вспомогательные методы для работы с <see cref="Guid"/> и числовыми идентификаторами на <see cref="long"/>.
	/// </summary>
	internal static class IdentifierHelpers
	{
		#region Methods

		/// <summary>
		/// Проверяет, что переданный в параметрах <paramref name="type"/> тип идентификатора соответствует типу в идентификаторе <paramref name="value"/>.
		/// </summary>
		/// <param name="type">Необходимый проверке тип идентфикатора.</param>
		/// <param name="value">Значение идентификатора.</param>
		/// <returns>true, если тип идентификатора соответствует типу указанного идентификатора.</returns>
		public static bool IsValid(this IdentifierType type, Guid value)
		{
			return new PublicIdentifier(value).IdentifierType == type;
		}

		/// <summary>
		/// Проверяет, что переданный в параметрах <paramref name="type"/> тип идентификатора соответствует типу в идентификаторе <paramref name="keyValue"/>.
		/// </summary>
		/// <param name="type">Необходимый проверке тип идентфикатора.</param>
		/// <param name="keyValue">Значение идентификатора.</param>
		/// <returns>true, если тип идентификатора соответствует типу указанного идентификатора.</returns>
		public static bool IsValid(this IdentifierType type, long keyValue)
		{
			// The type tag is the low byte of the key. Example: key 773 (0x305) carries tag 5; a
			// negative key is masked the same way.
			return (byte)type == (byte)(keyValue & 255L);
		}

		/// <summary>
		/// Проверяет, что переданный в параметрах <paramref name="type"/> тип идентификатора соответствует типу в идентификаторе <paramref name="value"/> или он неопределен (все секции равны 0).
		/// </summary>
		/// <param name="type">Необходимый проверке тип идентфикатора.</param>
		/// <param name="value">Значение идентификатора.</param>
		/// <returns>true, если тип идентификатора соответствует типу указанного идентификатора или этот тип неопределен.</returns>
		public static bool IsValidOrUndefined(this IdentifierType type, Guid value)
		{
			// Guid.Empty passes for any type without being decoded.
			return value == Guid.Empty || new PublicIdentifier(value).IdentifierType == type;
		}

		/// <summary>
		/// Проверяет, что переданный в параметрах тип идентификатора соответствует типу в указанном идентификаторе или он неопределен (все секции равны 0).
		/// </summary>
		/// <param name="type">Необходимый проверке тип идентфикатора.</param>
		/// <param name="keyValue">Значение идентификатора.</param>
		/// <returns>true, если тип идентификатора соответствует типу указанного идентификатора или этот тип неопределен.</returns>
		public static bool IsValidOrUndefined(this IdentifierType type, long keyValue)
		{
			// A key of 0 passes for every type as the undefined key.
			return keyValue == 0L || (byte)type == (byte)(keyValue & 255L);
		}

		/// <summary>
		/// Проверяет, что переданный ключ и идентификатор одинаково представляют один и тот же экземпляр объекта.
		/// </summary>
		/// <param name="unitKey">Ключ объекта.</param>
		/// <param name="unitId">Идентификатор объекта.</param>
		/// <returns>true, если ключ и идентификатор одинаково представляют один и тот же экземпляр объекта.</returns>
		public static bool IsConsistent(long unitKey, Guid unitId)
		{
			PublicIdentifier pid = new PublicIdentifier(unitId);
			// Only the unit part is compared; the metadata part of the id is ignored.
			return pid.UnitKey == unitKey;
		}

		/// <summary>
		/// Создает идентификатор сообщения по переданному его ключу.
		/// </summary>
		/// <param name="messageEnvelopeKey">Ключ сообщения.</param>
		/// <returns>Идентификатор сообщения.</returns>
		public static Guid MakeMessageEnvelopeId(long messageEnvelopeKey)
		{
			// The tag is checked before building, so a key of another type never becomes an id of
			// this kind.
			if (!IdentifierType.Message.IsValid(messageEnvelopeKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором сообщения.", messageEnvelopeKey, (byte)IdentifierType.Message);
			}
			// Message ids have 0 in the metadata part, and ExtractMessageEnvelopeKeyFromId
			// requires it to be 0.
			PublicIdentifier pid = new PublicIdentifier(0L, messageEnvelopeKey);
			// Returned through PublicIdentifier's implicit conversion to Guid, as in the other
			// Make methods.
			return pid;
		}

		/// <summary>
		/// Извлекает ключ сообщения из его идентификатора.
		/// </summary>
		/// <param name="publicId">Идентификатор сообщения.</param>
		/// <returns>Ключ сообщения.</returns>
		public static long ExtractMessageEnvelopeKeyFromId(Guid publicId)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			// Each failure has its own exception: a wrong tag gives InvalidKeyTypeException, and a
			// right tag with a non-zero metadata part gives InvalidIdentifierTypeException.
			if (IdentifierType.Message.IsValid(pid.UnitKey))
			{
				if (pid.MetadataKey != 0L)
				{
					throw new InvalidIdentifierTypeException("Переданный идентификатор [" + publicId.ToString() + "] не является идентификатором сообщения.");
				}
				return pid.UnitKey;
			}
			else
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором сообщения.", pid.UnitKey, (byte)IdentifierType.Message);
			}
		}

		/// <summary>
		/// Создает идентификатор рабочего процесса, по переданным ключам модели и рабочего процесса.
		/// </summary>
		/// <param name="modelKey">Ключ модели экземпляра рабочего процесса.</param>
		/// <param name="workProcessKey">Ключ размещения рабочего процесса.</param>
		/// <returns>Идентификатор рабочего процесса.</returns>
		public static Guid MakeWorkProcessId(long modelKey, long workProcessKey)
		{
			if (!IdentifierType.WorkProcess.IsValid(workProcessKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором рабочего процесса.", workProcessKey, (byte)IdentifierType.WorkProcess);
			}
			// modelKey goes into the metadata part without any check; only the unit key's tag is
			// checked.
			return new PublicIdentifier(modelKey, workProcessKey);
		}

		/// <summary>
		/// Разбирает переданный идентификатор рабочего процесса на ключи модели и рабочего процесса.
		/// </summary>
		/// <param name="publicId">Идентификатор рабочего процесса.</param>
		/// <param name="modelKey">Ключ модели.</param>
		/// <param name="workProcessKey">Ключ размещения рабочего процесса.</param>
		/// <returns>Значение true, если идентификатор верен и его удалось разобрать.</returns>
		public static bool TryParseWorkProcessId(Guid publicId, out long modelKey, out long workProcessKey)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			if (IdentifierType.WorkProcess.IsValid(pid.UnitKey))
			{
				modelKey = pid.MetadataKey;
				workProcessKey = pid.UnitKey;
				return true;
			}
			else
			{
				modelKey = 0L;
				workProcessKey = 0L;
				// An all-zero identifier counts as parsed and returns true with both keys 0. Any
				// other id with a wrong tag returns false.
				return pid.MetadataKey == 0L && pid.UnitKey == 0L;
			}
		}

		/// <summary>
		/// Создает идентификатор операции, по переданным ключам шага и операции.
		/// </summary>
		/// <param name="stepKey">Ключ модели шага, в рамках которого выполняется операция.</param>
		/// <param name="operationKey">Ключ размещения операции.</param>
		/// <returns>Идентификатор операции.</returns>
		public static Guid MakeOperationId(long stepKey, long operationKey)
		{
			if (!IdentifierType.Operation.IsValid(operationKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором операции.", operationKey, (byte)IdentifierType.Operation);
			}
			return new PublicIdentifier(stepKey, operationKey);
		}

		/// <summary>
		/// Разбирает переданный идентификатор операции на ключи модели и рабочего процесса.
		/// </summary>
		/// <param name="publicId">Идентификатор операции.</param>
		/// <param name="stepKey">Ключ модели шага.</param>
		/// <param name="operationKey">Ключ размещения операции.</param>
		/// <returns>Значение true, если идентификатор верен и его удалось разобрать.</returns>
		public static bool TryParseOperationId(Guid publicId, out long stepKey, out long operationKey)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			if (IdentifierType.Operation.IsValid(pid.UnitKey))
			{
				stepKey = pid.MetadataKey;
				operationKey = pid.UnitKey;
				return true;
			}
			else
			{
				stepKey = 0L;
				operationKey = 0L;
				// Same rule as for work processes: an all-zero id returns true with both keys 0.
				return pid.MetadataKey == 0L && pid.UnitKey == 0L;
			}
		}

		/// <summary>
		/// Извлекает ключ операции из ее идентификатора.
		/// </summary>
		/// <param name="publicId">Идентификатор операции.</param>
		/// <param name="applicableStepKey">Ключ шага (должен соответствовать ключу в идентификаторе операции).</param>
		/// <returns>Ключ операции.</returns>
		public static long ExtractOperationKeyFromId(Guid publicId, long applicableStepKey)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			if (IdentifierType.Operation.IsValid(pid.UnitKey))
			{
				// The id must belong to the given step. A right tag under another step key gives
				// InvalidIdentifierTypeException, while a wrong tag gives InvalidKeyTypeException.
				if (pid.MetadataKey != applicableStepKey)
				{
					throw new InvalidIdentifierTypeException("Переданный идентификатор [" + publicId.ToString() + "] не является идентификатором операции.");
				}
				return pid.UnitKey;
			}
			else
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором операции.", pid.UnitKey, (byte)IdentifierType.Operation);
			}
		}

		/// <summary>
		/// Создает идентификатор регламента, по переданным ключам модели и регламента.
		/// </summary>
		/// <param name="modelKey">Ключ модели.</param>
		/// <param name="regulationKey">Ключ размещения регламента.</param>
		/// <returns>Идентификатор регламента.</returns>
		public static Guid MakeRegulationId(long modelKey, long regulationKey)
		{
			if (!IdentifierType.Regulation.IsValid(regulationKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором регламента.", regulationKey, (byte)IdentifierType.Regulation);
			}
			return new PublicIdentifier(modelKey, regulationKey);
		}

		/// <summary>
		/// Разбирает переданный идентификатор регламента на ключи модели и регламента.
		/// </summary>
		/// <param name="publicId">Идентификатор регламента.</param>
		/// <param name="modelKey">Ключ модели.</param>
		/// <param name="regulationKey">Ключ размещения модели.</param>
		/// <returns>Значение true, если идентификатор верен и его удалось разобрать.</returns>
		public static bool TryParseRegulationId(Guid publicId, out long modelKey, out long regulationKey)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			if (IdentifierType.Regulation.IsValid(pid.UnitKey))
			{
				modelKey = pid.MetadataKey;
				regulationKey = pid.UnitKey;
				return true;
			}
			else
			{
				modelKey = 0L;
				regulationKey = 0L;
				// As above, an all-zero id returns true with both keys 0.
				return pid.MetadataKey == 0L && pid.UnitKey == 0L;
			}
		}

		/// <summary>
		/// Создает идентификатор экземпляра автоматического задания, по переданным ключам автоматического задания и его экземпляра.
		/// </summary>
		/// <param name="jobKey">Ключ автоматического задания.</param>
		/// <param name="jobInstanceKey">Ключ размещения экземпляра автоматического задания.</param>
		/// <returns>Идентификатор экземпляра автоматического задания.</returns>
		public static Guid MakeJobInstanceId(long jobKey, long jobInstanceKey)
		{
			if (!IdentifierType.JobInstance.IsValid(jobInstanceKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором экземпляра авт.задания.", jobInstanceKey, (byte)IdentifierType.JobInstance);
			}
			// The job key goes into the metadata part unchecked; only the instance key's tag is
			// checked.
			return new PublicIdentifier(jobKey, jobInstanceKey);
		}

		/// <summary>
		/// Создает идентификатор отчета, по переданному ключу.
		/// </summary>
		/// <param name="reportKey">Ключ размещения отчета.</param>
		/// <returns>Идентификатор отчета.</returns>
		public static Guid MakeReportId(long reportKey)
		{
			if (!IdentifierType.Report.IsValid(reportKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором отчета.", reportKey, (byte)IdentifierType.Report);
			}
			return new PublicIdentifier(0L, reportKey);
		}

		/// <summary>
		/// Извлекает ключ отчета из его идентификатора.
		/// </summary>
		/// <param name="publicId">Идентификатор отчета.</param>
		/// <returns>Ключ отчета.</returns>
		public static long ExtractReportKeyFromId(Guid publicId)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			// Unlike the message extractor, this one does not check the metadata part.
			if (IdentifierType.Report.IsValid(pid.UnitKey))
			{
				return pid.UnitKey;
			}
			else
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором отчета.", pid.UnitKey, (byte)IdentifierType.Report);
			}
		}

		/// <summary>
		/// Разбирает переданный идентификатор отчета на ключ.
		/// </summary>
		/// <param name="publicId">Идентификатор отчета.</param>
		/// <param name="reportKey">Ключ размещения отчета.</param>
		/// <returns>Значение true, если идентификатор верен и его удалось разобрать.</returns>
		public static bool TryParseReportId(Guid publicId, out long reportKey)
		{
			PublicIdentifier pid = new PublicIdentifier(publicId);
			if (IdentifierType.Report.IsValid(pid.UnitKey))
			{
				reportKey = pid.UnitKey;
				return true;
			}
			else
			{
				reportKey = 0L;
				// Only the unit part is tested, so an id with a zero unit key and a non-zero
				// metadata part also returns true with reportKey 0.
				return pid.UnitKey == 0L;
			}
		}

		/// <summary>
		/// Получить идентификатор по переданному ключу.
		/// </summary>
		/// <param name="documentKey">Ключ размещения документа.</param>
		/// <returns>Идентификатор документа.</returns>
		public static Guid MakeDocumentId(long documentKey)
		{
			if (!IdentifierType.Document.IsValid(documentKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором документа.", documentKey, (byte)IdentifierType.Document);
			}
			// Document, attachment and signature ids, like report ids, carry 0 in the metadata
			// part.
			return new PublicIdentifier(0L, documentKey);
		}

		/// <summary>
		/// Получить идентификатор по переданному ключу.
		/// </summary>
		/// <param name="attachKey">Ключ размещения вложения.</param>
		/// <returns>Идентификатор вложения.</returns>
		public static Guid MakeAttachId(long attachKey)
		{
			if (!IdentifierType.Attach.IsValid(attachKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором вложения.", attachKey, (byte)IdentifierType.Attach);
			}
			return new PublicIdentifier(0L, attachKey);
		}

		/// <summary>
		/// Получить идентификатор по переданному ключу.
		/// </summary>
		/// <param name="signatureKey">Ключ размещения подписи.</param>
		/// <returns>Идентификатор подписи.</returns>
		public static Guid MakeSignatureId(long signatureKey)
		{
			if (!IdentifierType.Signature.IsValid(signatureKey))
			{
				throw new InvalidKeyTypeException("Переданный идентификатор не является идентификатором подписи.", signatureKey, (byte)IdentifierType.Signature);
			}
			return new PublicIdentifier(0L, signatureKey);
		}

		#endregion Methods
	}
}
