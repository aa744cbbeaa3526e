/*
 * Pairs a work process's public Guid with its private long key. The internal constructor checks
 * the pair through IdentifierHelpers, so every token built through it holds consistent
 * work-process identifiers. default(WorkProcessToken) skips the constructor and holds Guid.Empty
 * and 0.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using GenericPlatform;

	[Serializable]
	public struct WorkProcessToken
	{
		private readonly Guid workProcessId;		
		private readonly long workProcessKey;

		internal WorkProcessToken(Guid workProcessId, long workProcessKey)
		{
            // Checks run in this order: consistency of the pair (ArgumentException), then the
            // key's type (InvalidKeyTypeException), then the Guid's type
            // (InvalidIdentifierException).
            if (!IdentifierHelpers.IsConsistent(workProcessKey, workProcessId))
                throw new ArgumentException("Публичный: [" + workProcessId + "] и приватный идентификаторы [" + workProcessKey + "] не консистентны.");
            if (!IdentifierHelpers.IsValid(IdentifierType.WorkProcess, workProcessKey))
                throw new InvalidKeyTypeException("Идентификатор не является идентификатором рабочего процесса", workProcessKey, (byte)IdentifierType.WorkProcess);
            if (!IdentifierHelpers.IsValid(IdentifierType.WorkProcess, workProcessId))
                throw new InvalidIdentifierException("Идентификатор не является идентификатором рабочего процесса", workProcessKey, workProcessId, (byte)IdentifierType.WorkProcess);

			this.workProcessId = workProcessId;			
            this.workProcessKey = workProcessKey;
		}

		internal long WorkProcessKey
		{
			get { return workProcessKey; }
		}

		public Guid WorkProcessId
		{
			get { return workProcessId; }
		}

		/// <summary>
		/// False for Guid.Empty, which includes a default token.
		/// </summary>
		public bool HasPublicId
		{
			get { return workProcessId != Guid.Empty; }
		}
	}
}
