using System;

namespace LanneTra.SharedConfig
{
	/// <summary>
	/// Структура описывающая информацию о файле конфигурации.
	/// </summary>
	public sealed class VersionInfo
	{
		/// <summary>
		/// applicationVersion must not be null, because the constructor reads its parts to build
		/// ApplicationChangeSetId.
		/// </summary>
		internal VersionInfo(int format, string profileFolder, string applicationName, Version applicationVersion, short hotfixId, long changesetId, DateTime beginTime)
		{
			this.Format = format;
			this.ProfileFolder = profileFolder;
			this.ApplicationName = applicationName;
			this.ApplicationVersion = applicationVersion;
			this.HotfixId = hotfixId;
			this.ChangesetId = changesetId;
			this.BeginTime = beginTime;
			this.ApplicationChangeSetId = $"{applicationVersion.Major}.{applicationVersion.Minor}.{applicationVersion.Build}.{applicationVersion.Revision}-{hotfixId}";
			// Format "D" writes plain decimal digits with no group separators, for example 1024
			// gives "1024".
			this.VersionChangeSetId = changesetId.ToString("D");
		}

		/// <summary>Формат конфигурации.</summary>
		public int Format { get; }
		/// <summary>Имя каталога с профилем.</summary>
		public string ProfileFolder { get; }
		/// <summary>Наименование приложения.</summary>
		public string ApplicationName { get; }
		/// <summary>Версия приложения.</summary>
		public Version ApplicationVersion { get; }
		/// <summary>Дополнение версии (hotfix).</summary>
		public short HotfixId { get; }
		/// <summary>Версия файла конфигурации.</summary>
		public long ChangesetId { get; }
		/// <summary>Время создания.</summary>
		public DateTime BeginTime { get; }

		/// <summary>Полная версия приложения = ApplicationVersion + '-' + HotfixId.</summary>
		public string ApplicationChangeSetId { get; }
		/// <summary>Версия конфигурации в формате проекта SHARE = ChangesetId.</summary>
		public string VersionChangeSetId { get; }

		/// <summary>
		/// Проверяет, равен ли экземпляр другому экземпляру по его значению.
		/// </summary>
		/// <param name="versionInfo">Другой экземпляр, с которым следует выполнить сравнение.</param>
		/// <returns>Значение true, если значения текущего объекта равны значениям параметра obj, в противном случае — значение false.</returns>
		public bool IsEqualTo(VersionInfo versionInfo)
		{
			// Format, ProfileFolder and BeginTime are not compared. versionInfo must not be null.
			// The == on Version compares by value.
			return
				this.ApplicationName == versionInfo.ApplicationName &&
				this.ApplicationVersion == versionInfo.ApplicationVersion &&
				this.HotfixId == versionInfo.HotfixId &&
				this.ChangesetId == versionInfo.ChangesetId;
		}
	} //class VersionInfo
}
