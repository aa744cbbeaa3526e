/*
 * Attach download preferences, with Never at -1, and upload stages numbered 0 to 4.
 */
namespace LorreNor.DocumentFlow
{
	public enum AttachDownloadPreference
	{
		Never = -1,
		Skip = 0,
		Normal = 1,
		Auto = 2
	}

	public enum UploadStatus
	{
		ObjectCreated = 0,
		MetadataCommited = 1,
		DataUploading = 2,
		Completed = 3,
		Commited = 4
	}
}
