/*
 * Displays a `MessageInfoContext` by handing it to every message provider visible from the
 * `WorkItem` that reports it can handle it. Providers are called in ascending `Priority`, each
 * with `ShellForm` as the owner. The category helpers overwrite the message's category and then go
 * through `Show`. `ShowQuestion` reads the answer back from the message, so the providers report
 * the user's choice by setting `DialogResult` on it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	internal class UcMessageService : IUcMessageService
	{
		readonly WorkItem workItem;
		/// <summary>
		/// ObjectBuilder uses this marked constructor when it builds the service and injects the
		/// `WorkItem`.
		/// </summary>
		[InjectionConstructor]
		public UcMessageService(WorkItem workItem)
		{
			this.workItem = workItem;
		}

		/// <summary>
		/// Set from outside after construction; until then providers receive null as the owner
		/// form.
		/// </summary>
		internal Form ShellForm { get; set; }

		#region IUcMessageService Members

		public void Show(MessageInfoContext message)
		{
			if (message == null) throw new ArgumentNullException("message");
			List<IUcMessageProvider> supportMessageProviders = new List<IUcMessageProvider>();
			// `SearchMode.Up` collects providers registered on this `WorkItem` and on its parent
			// `WorkItem`s.
			foreach (IUcMessageProvider sarPr in workItem.Providers.GetProviders<IUcMessageProvider>(SearchMode.Up))
				if (sarPr.CheckSupportMessage(message)) supportMessageProviders.Add(sarPr);
			// Ascending order by `Priority`: providers with priorities 5, 1 and 3 are called as 1,
			// 3, 5. If no provider supports the message, nothing is shown and no error is raised.
			supportMessageProviders.Sort(delegate(IUcMessageProvider a, IUcMessageProvider b)
				{ return a.Priority - b.Priority; });
			foreach (IUcMessageProvider supportMessageProvider in supportMessageProviders)
				supportMessageProvider.Show(message, ShellForm);
		}

		public void ShowInfo(MessageInfoContext message)
		{
			if (message == null) throw new ArgumentNullException("message");
			// Any category the caller set beforehand is replaced.
			message.Category = MessageCategory.Info;
			Show(message);
		}

		public void ShowExclamation(MessageInfoContext message)
		{
			if (message == null) throw new ArgumentNullException("message");
			message.Category = MessageCategory.Exclamation;
			Show(message);
		}

		public void ShowError(MessageInfoContext message)
		{
			if (message == null) throw new ArgumentNullException("message");
			message.Category = MessageCategory.Error;
			Show(message);
		}

		public DialogResult ShowQuestion(MessageInfoContext message)
		{
			if (message == null) throw new ArgumentNullException("message");
			message.Category = MessageCategory.Question;
			Show(message);
			// Returns whatever `DialogResult` the providers left on the message, or its earlier
			// value if none handled it.
			return message.DialogResult;
		}

		#endregion
	}
}
