/*
 * Declares the activity-kind flags and an asynchronous interface for looking up authorization
 * metadata. Names and objects (subjects, subsystems, attributes, activities, groups, structure
 * contexts) are turned into tokens, and tokens are turned back into info records. A subsystem
 * token from GetSubsystemTokenAsync is the input to the attribute, activity and
 * registered-activity lookups, so it has to be fetched first. Every member accepts an optional
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization
{
	/// <summary>
	/// Each member is its own bit, so kinds can be combined: Operation|Role gives 0x03, and All is
	/// 0x01+0x02+0x04 = 0x07, every kind at once.
	/// </summary>
	[Flags]
	public enum ActivityType
	{
		/// <summary>
		/// 操作
		/// </summary>
		Operation = 0x01,

		/// <summary>
		/// 角色
		/// </summary>
		Role = 0x02,

		/// <summary>
		/// 事件（非角色的事件类型）
		/// </summary>
		Action = 0x04,

		/// <summary>
		/// 所有活动
		/// </summary>
		All = 0x07
	}

	/// <summary>
	/// Lookups come in pairs: one call resolves inputs to tokens, and a matching call takes those
	/// tokens and returns info records.
	/// </summary>
	public interface IAcpAuthorizationMetadataService
	{
		Task<SecuritySubjectToken> GetSubjectTokenAsync(string subject, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecuritySubsystemToken> GetSubsystemTokenAsync(SecuritySubsystem subsystem, CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// The subsystem token limits the attributes being resolved to that subsystem.
		/// </summary>
		Task<SecurityAttributeToken[]> GetAttributeTokensAsync(SecuritySubsystemToken subsystemToken, SecurityAttribute[] attributes, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityActivityToken[]> GetActivityTokensAsync(SecuritySubsystemToken subsystemToken, SecurityActivity[] activities, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecuritySubsystemInfo[]> GetRegisteredSubsystemsAsync(CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityStructContextToken[]> GetStructContextTokensAsync(CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// Unlike the overload above, this one takes a list of structure-context names to resolve.
		/// </summary>
		Task<SecurityStructContextToken[]> GetStructContextTokensAsync(string[] structContexts, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityGroupToken[]> GetGroupTokensAsync(string[] groups, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityStructContextInfo[]> GetStructContextInfosAsync(CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityStructContextInfo[]> GetStructContextInfosAsync(SecurityStructContextToken[] tokens, CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// Because activityType is a flags value, callers can pass a combination such as
		/// Operation|Action as the filter.
		/// </summary>
		Task<SecurityActivityInfo[]> GetRegisteredActivitiesAsync(SecuritySubsystemToken subsystemToken, ActivityType activityType, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityAttributeInfo[]> GetAttributeInfosAsync(SecurityAttributeToken[] tokens, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecuritySubsystemInfo[]> GetSubsystemInfosAsync(SecuritySubsystemToken[] tokens, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityActivityInfo[]> GetActivityInfosAsync(SecurityActivityToken[] tokens, CancellationToken cancellationToken = default(CancellationToken));
		Task<SecurityGroupInfo[]> GetGroupInfosAsync(SecurityGroupToken[] tokens, CancellationToken cancellationToken = default(CancellationToken));
	}
}
