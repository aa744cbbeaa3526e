/*
 * Minimal contract that reports whether UI invocation is needed and runs an Action through it.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	internal interface IWindowsManagerThreadingService
	{
		bool InvokeRequired { get; }
		void UiInvoke(System.Action action);
	}
}
