using System;

namespace LanneTra.Security.Authorization
{
	/// <summary>
	/// NoPermission is 0, so test it by equality, not HasFlag; CsudError sets the sign bit, making
	/// the value negative.
	/// </summary>
	[Flags]
	public enum AuthorizationResult
	{
		/// <summary>
		/// 拒绝
		/// </summary>
		NoPermission = 0,

		/// <summary>
		/// 允许
		/// </summary>
		Permitted = 0x01,

		/// <summary>
		/// 未知权限
		/// </summary>
		UnknownPermission = 0x40,

		/// <summary>
		/// 未知账户
		/// </summary>
		UnknownUser = 0x100,

		/// <summary>
		/// 服务错误
		/// </summary>
		CsudError = unchecked((int)0x80000000)
	}

	[Flags]
	internal enum AuthorizationCompareStatus
	{
		/// <summary>
		/// 匹配
		/// </summary>
		Match = 0x01,

		/// <summary>
		/// 不匹配
		/// </summary>
		Missmatch = 0x02,

		/// <summary>
		/// 长度超出 授权许可
		/// </summary>
		TooLong = 0x04
	}
}
