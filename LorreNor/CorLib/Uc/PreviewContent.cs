/*
 * Wraps content to be previewed, either blob items with a file extension or a set of property
 * contents, and picks which preview control contexts can show it. Static factories build the two
 * nested kinds and fill in an empty source and no print settings when these are left out.
 * DeterminePreviewControlContexts asks the environment for control metadata and creates a context
 * for each entry. Each working context then rates the content, and the contexts come back
 * best-ranked first. When creation or ranking fails, a default context carrying the recorded error
 * takes the failed entry's place. Disposing the binary kind releases its cached blob.
 */
namespace LorreNor.CorLib.Uc
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LorreNor.GenericPlatform;
	using LorreNor.GenericPlatform.Entities;
	using LorreNor.Shared;
	using GalveBex.BlobInfrastructure;

	public abstract class PreviewContent : IDisposable
	{
		/// <summary>
		/// contentName is required, a null source becomes empty, and null print settings become
		/// ContentPrintSettings.None, so readers of these properties need no null checks.
		/// </summary>
		protected PreviewContent(string contentName, string contentSource, ContentPrintSettings printSettings)
		{
			ContentName = contentName ?? throw new ArgumentNullException(nameof(contentName));
			ContentSource = contentSource ?? string.Empty;
			PrintSettings = printSettings ?? ContentPrintSettings.None;
		}

		#region Factory

		/// <summary>
		/// The overloads differ only in which arguments they supply: an omitted source becomes an
		/// empty string, omitted print settings become ContentPrintSettings.None, and argument
		/// checks happen in the Binary constructors.
		/// </summary>
		public static PreviewContent CreateBinaryContent(string contentName, string extension,
			CachedBlob cachedBlob)
		{
			return new Binary(contentName, extension, cachedBlob, ContentPrintSettings.None);
		}

		public static PreviewContent CreateBinaryContent(string contentName, string extension,
			CachedBlob cachedBlob, ContentPrintSettings printSettings)
		{
			return new Binary(contentName, extension, cachedBlob, printSettings);
		}

		public static PreviewContent CreateBinaryContent(string contentName, string contentSource,
			string extension, CachedBlob cachedBlob)
		{
			return new Binary(contentName, contentSource, extension, cachedBlob, ContentPrintSettings.None);
		}

		public static PreviewContent CreateBinaryContent(string contentName, string contentSource,
			string extension, CachedBlob cachedBlob, ContentPrintSettings printSettings)
		{
			return new Binary(contentName, contentSource, extension, cachedBlob, printSettings);
		}

		/// <summary>
		/// The item-collection overloads need at least one item, and the content's CachedBlob
		/// becomes the first item's blob.
		/// </summary>
		public static PreviewContent CreateBinaryContent(string contentName, string extension,
			IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems)
		{
			return new Binary(contentName, extension, previewContentItems, ContentPrintSettings.None);
		}

		public static PreviewContent CreateBinaryContent(string contentName, string extension,
			IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems, ContentPrintSettings printSettings)
		{
			return new Binary(contentName, extension, previewContentItems, printSettings);
		}

		public static PreviewContent CreateBinaryContent(string contentName, string contentSource,
			string extension, IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems)
		{
			return new Binary(contentName, contentSource, extension, previewContentItems,
				ContentPrintSettings.None);
		}

		public static PreviewContent CreateBinaryContent(string contentName, string contentSource,
			string extension, IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems,
			ContentPrintSettings printSettings)
		{
			return new Binary(contentName, contentSource, extension, previewContentItems, printSettings);
		}

		/// <summary>
		/// Properties content always uses ContentPrintSettings.None, and its type description is
		/// the string passed here.
		/// </summary>
		public static PreviewContent CreatePropertiesContent(string contentName, string typeDescription,
			params Content[] contents)
		{
			return new Properties(contentName, typeDescription, contents);
		}

		public static PreviewContent CreatePropertiesContent(string contentName, string contentSource,
			string typeDescription, params Content[] contents)
		{
			return new Properties(contentName, contentSource, typeDescription, contents);
		}

		#endregion

		#region Base Properties

		public string ContentName { get; }

		public string ContentSource { get; }

		public ContentPrintSettings PrintSettings { get; }

		public abstract string GetContentTypeDescription();

		#endregion

		#region Preview Determine

		internal PreviewControlContext Context { get; set; }

		/// <summary>
		/// Returns candidate preview contexts best first. Exceptions raised inside the try are
		/// caught and turned into a single default context. Rank 0 marks a created context waiting
		/// to be rated and -1 a failed one. Example: metadata A rated 5, B failing to create and C
		/// rated 10 gives C, A, B. OrderByDescending is stable, so equal ranks keep metadata order.
		/// </summary>
		internal List<PreviewControlContext> DeterminePreviewControlContexts(
			IGenericContentControllerEnvironment environment, Type modelType)
		{
			var determineDataList = new List<ContextData>();
			try
			{
				var metadataRange =
					environment.SelectControls(typeof(PreviewControlContext), modelType);

				var createResultCount = 0;
				foreach (var metadata in metadataRange)
				{
					// A failed creation still yields a default context carrying the exception,
					// ranked -1 so it sorts behind the working controls.
					if (!environment.TryCreateControlContext(metadata, out var createControlContext,
						out var createException))
					{
						var defaultContext = GetDefaultControlContext(PreviewControlAssert.ControlContextNotCreated,
							metadata.Name, modelType, createException);
						determineDataList.Add(new ContextData(defaultContext, -1));
						continue;
					}

					// Only PreviewControlContext results are usable, and each gets the model type
					// and this content before it is ranked.
					if (createControlContext is PreviewControlContext previewContext)
					{
						previewContext.AddModelType(PreviewStage.ControlDetermine, modelType);
						previewContext.SetPreviewData(this);
						determineDataList.Add(new ContextData(previewContext, 0));
						createResultCount++;
						continue;
					}

					// A context of any other type is replaced by a default one ranked -1, with the
					// control's name recorded as broken.
					var unkownContext = GetDefaultControlContext(PreviewControlAssert.UnkownContext, metadata.Name,
						modelType, createException);

					unkownContext.AddBrokenControlName(PreviewStage.ControlDetermine, metadata.Name);
					determineDataList.Add(new ContextData(unkownContext, -1));
				}

				// Reached when no usable control was created, including when the environment
				// returned no metadata. A default context ranked 0 is added so it sorts ahead of
				// the failed entries at -1, and ranking is skipped.
				if (createResultCount == 0)
				{
					var defaultContext = GetDefaultControlContext(
						PreviewControlAssert.ControlContextNotCreated, string.Empty, modelType, null);
					determineDataList.Add(new ContextData(defaultContext, 0));

					return determineDataList
						.OrderByDescending(result => result.Rank)
						.Select(r => r.ControlContext)
						.ToList();
				}

				if (determineDataList.Count == 0)
				{
					var defaultControlContext = GetDefaultControlContext(
						PreviewControlAssert.ControlContextMetdataNotFound, string.Empty, modelType, null);

					return new List<PreviewControlContext> { defaultControlContext };
				}

				// Only created contexts are rated, and failed entries stay at -1.
				foreach (var determineData in determineDataList.Where(data => data.Rank >= 0))
				{
					determineData.DetermineRank(this);
				}

				var rankContexts = determineDataList
					.OrderByDescending(result => result.Rank)
					.Select(r => r.ControlContext)
					.ToList();

				return rankContexts;
			}
			catch (Exception determineException)
			{
				var defaultControlContext = GetDefaultControlContext(
					PreviewControlAssert.ControlContextDetermine, string.Empty, modelType, determineException);

				return new List<PreviewControlContext> { defaultControlContext };
			}
		}

		/// <summary>
		/// Builds the fallback context: a DefaultBinaryPreviewControlContext with a fixed control
		/// name, bound to this content. The broken control name, model type and error are recorded
		/// under the ControlDetermine stage, and the exception may be null.
		/// </summary>
		private PreviewControlContext GetDefaultControlContext(PreviewControlAssert assert,
			string brokenControlName, Type modelType, Exception exception)
		{
			var defaultContext = new DefaultBinaryPreviewControlContext("UnkownContentPreviewControl");
			defaultContext.SetPreviewData(this);
			defaultContext.AddBrokenControlName(PreviewStage.ControlDetermine, brokenControlName);
			defaultContext.AddModelType(PreviewStage.ControlDetermine, modelType);
			defaultContext.AddError(PreviewStage.ControlDetermine, assert, exception);

			return defaultContext;
		}

		/// <summary>
		/// Pairs a candidate context with its sort rank while candidates are collected and rated.
		/// </summary>
		private class ContextData
		{
			#region Construction

			public ContextData(PreviewControlContext controlContext, int rank)
			{
				ControlContext = controlContext;
				Rank = rank;
			}

			#endregion

			#region Properties

			public PreviewControlContext ControlContext { get; }

			public int Rank { get; private set; }

			/// <summary>
			/// Replaces the placeholder rank with the control's own GetPreviewRank result. If that
			/// throws, the error is recorded on the context and the rank drops to -1, so it sorts
			/// behind contexts with non-negative ranks.
			/// </summary>
			public void DetermineRank(PreviewContent content)
			{
				var context = ControlContext;

				try
				{
					Rank = context.GetPreviewRank(content);
				}
				catch (Exception rankControlException)
				{
					context.AddBrokenControlName(PreviewStage.ControlDetermine, ControlContext.ControlName);
					context.AddError(PreviewStage.ControlDetermine, PreviewControlAssert.ControlContextRankDetermine,
						rankControlException);
					Rank = -1;
				}
			}

			#endregion
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// The base implementation has nothing to release, and subclasses override it and call
		/// base.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Runs only if Dispose() was not called, since Dispose() suppresses finalization.
		/// </summary>
		~PreviewContent()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Types

		/// <summary>
		/// Binary content is one or more blob items sharing an extension, and its type description
		/// is the dot-prefixed extension.
		/// </summary>
		internal sealed class Binary : PreviewContent
		{
			#region Construction

			internal Binary(string contentName, string contentSource, string extension, CachedBlob cachedBlob,
				ContentPrintSettings printSettings) : base(contentName, contentSource, printSettings)
			{
				// Null and empty both raise ArgumentOutOfRangeException here, not
				// ArgumentNullException.
				if (string.IsNullOrEmpty(extension))
					throw new ArgumentOutOfRangeException(nameof(extension), "Value cannot be empty");

				OriginalExtension = extension;
				// Normalises to a leading dot: "pdf" becomes ".pdf" and ".pdf" is kept, while
				// OriginalExtension holds the value as given.
				Extension = extension.StartsWith(".") ? extension : "." + extension;
				CachedBlob = cachedBlob ?? throw new ArgumentNullException(nameof(cachedBlob));
				// The single blob is wrapped as the only item, with the extension as given rather
				// than dot-prefixed and 0 as the last argument.
				Items = new List<PreviewBinaryContentItem>
				{
					new PreviewBinaryContentItem(contentName, extension, cachedBlob, 0)
				};

				// Timestamps come from the blob's info when present and otherwise stay null.
				if (CachedBlob?.BlobInfo != null)
				{
					var info = CachedBlob.BlobInfo;
					CreateDateUtc = info.CreateDateUtc;
					ModifyDateUtc = info.ModifyDateUtc;
				}
			}

			internal Binary(string contentName, string extension, CachedBlob cachedBlob,
				ContentPrintSettings printSettings) : this(contentName, string.Empty, extension, cachedBlob,
				printSettings)
			{
			}

			internal Binary(string contentName, string contentSource, string extension,
				IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems, ContentPrintSettings printSettings)
				: base(contentName, contentSource, printSettings)
			{
				if (string.IsNullOrEmpty(extension))
					throw new ArgumentOutOfRangeException(nameof(extension), "Value cannot be empty");

				if (previewContentItems == null || previewContentItems.Count == 0)
					throw new ArgumentOutOfRangeException(nameof(previewContentItems), "Collection cannot be empty");

				OriginalExtension = extension;
				Extension = extension.StartsWith(".") ? extension : "." + extension;
				// Copies the caller's collection, so later changes to it do not affect Items.
				Items = new List<PreviewBinaryContentItem>(previewContentItems);
				// CachedBlob is the first item's blob in enumeration order and is null if that
				// item has none.
				CachedBlob = previewContentItems.Select(item => item.CachedBlob)
					.FirstOrDefault();

				if (CachedBlob?.BlobInfo != null)
				{
					var info = CachedBlob.BlobInfo;
					CreateDateUtc = info.CreateDateUtc;
					ModifyDateUtc = info.ModifyDateUtc;
				}
			}

			internal Binary(string contentName, string extension,
				IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems) : this(contentName, string.Empty
				, extension, previewContentItems, ContentPrintSettings.None)
			{
			}

			internal Binary(string contentName, string extension,
				IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems,
				ContentPrintSettings printSettings) : this(contentName, string.Empty, extension,
				previewContentItems, printSettings)
			{
			}

			#endregion

			#region Properties

			public string OriginalExtension { get; }

			public string Extension { get; }

			public DateTime? CreateDateUtc { get; set; }

			public DateTime? ModifyDateUtc { get; set; }

			public string ErrorMessage { get; set; }

			public CachedBlob CachedBlob { get; }

			public IReadOnlyCollection<PreviewBinaryContentItem> Items { get; }

			#endregion

			#region Overrides of PreviewContent

			public override string GetContentTypeDescription()
			{
				return Extension;
			}

			#endregion

			/// <summary>
			/// Disposes the one CachedBlob whatever the disposing flag, so this also runs from the
			/// finalizer. In the multi-item case that is the first item's blob only.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				CachedBlob.SafeDispose();
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Property-based content whose type description comes from the caller, with print settings
		/// always ContentPrintSettings.None.
		/// </summary>
		internal sealed class Properties : PreviewContent
		{
			#region Context Fields

			private readonly string typeDescription;

			#endregion

			#region Construction

			/// <summary>
			/// Gives an empty description and an empty Contents array.
			/// </summary>
			public Properties(string contentName) : base(contentName, string.Empty, ContentPrintSettings.None)
			{
				typeDescription = string.Empty;
				Contents = new Content[0];
			}

			/// <summary>
			/// typeDescription and contents are stored as passed, without null checks.
			/// </summary>
			public Properties(string contentName, string typeDescription, params Content[] contents)
				: base(contentName, string.Empty, ContentPrintSettings.None)
			{
				this.typeDescription = typeDescription;
				Contents = contents;
			}

			public Properties(string contentName, string contentSource, string typeDescription, params Content[] contents)
				: base(contentName, contentSource, ContentPrintSettings.None)
			{
				this.typeDescription = typeDescription;
				Contents = contents;
			}

			#endregion

			#region Contents

			public Content[] Contents { get; }

			#endregion

			#region Overrides of PreviewContent

			public override string GetContentTypeDescription()
			{
				return typeDescription;
			}

			#endregion
		}

		#endregion
	}
}
