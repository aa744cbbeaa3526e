/*
 * Internal contract with one entry point that initializes against a supplied WorkItem.
 */
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Services;

namespace LorreNor.Uc.Infrastructure.Library
{
	internal interface ICoreUcIntegration
	{
		void Initialize(WorkItem workItem);
	}
}
