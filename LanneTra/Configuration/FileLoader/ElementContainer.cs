/*
 * Wraps one node of a loaded configuration tree with its built element and exposes the node's
 * name, its path and the messages its builders logged. Messages covers the node itself: it uses
 * the confirmed builder when there is one, otherwise the candidate builders, narrowed by the
 * optional filter type. MessagesWithChild adds every descendant's messages in breadth-first order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace LanneTra.Configuration.FileLoader
{
	/// <summary>
	/// Marker type with one shared instance and no state.
	/// </summary>
	public sealed class NoneElement
	{
		[PublicAPI] [NotNull] internal static readonly NoneElement Instance = new NoneElement();
	}

	[PublicAPI]
	public readonly struct ElementContainer<TElement>
	{
		private readonly ElementContext context;

		[PublicAPI]
		public string Name => context.ElementInfo.Name.LocalName;

		[PublicAPI]
		public string Path => context.Path;

		[CanBeNull]
		[PublicAPI]
		public TElement Element { get; }

		[NotNull]
		[PublicAPI]
		public IEnumerable<LoggerMessage> Messages
		{
			get
			{
				// A confirmed builder takes precedence, so only its messages are returned and the
				// filter type is ignored.
				if (context.ConfirmedElementBuilder != null)
				{
					return context.ConfirmedElementBuilder.Messages;
				}

				if (context.ElementBuilders.Count == 0)
				{
					return Array.Empty<LoggerMessage>();
				}

				List<LoggerMessage> messageBuffer = new List<LoggerMessage>();

				foreach (ElementBuilder elementBuilder in context.ElementBuilders)
				{
					// With a filter, a builder contributes only when its factory's element type is
					// assignable to the filter.
					if (filterType != null && !filterType.IsAssignableFrom(elementBuilder.Factory.ElementType))
					{
						continue;
					}

					messageBuffer.AddRange(elementBuilder.Messages);
				}

				// An empty shared array is returned instead of the buffer when no builder
				// contributed.
				return messageBuffer.Count > 0 ? messageBuffer : Array.Empty<LoggerMessage>();
			}
		}

		[NotNull]
		[PublicAPI]
		public IEnumerable<LoggerMessage> MessagesWithChild
		{
			get
			{
				foreach (LoggerMessage message in Messages)
				{
					yield return message;
				}

				// Children are queued before the current node's messages are yielded, so
				// descendants come in breadth-first order. The filter type is not applied to
				// descendants.
				Queue<ElementContext> queueContext = new Queue<ElementContext>();

				foreach (ElementContext childContext in context.ChildNodes.OfType<ElementContext>())
				{
					queueContext.Enqueue(childContext);
				}

				while (queueContext.Count > 0)
				{
					ElementContext elementContext = queueContext.Dequeue();

					foreach (ElementContext childContext in elementContext.ChildNodes.OfType<ElementContext>())
					{
						queueContext.Enqueue(childContext);
					}

					if (elementContext.ConfirmedElementBuilder != null)
					{
						foreach (LoggerMessage message in elementContext.ConfirmedElementBuilder.Messages)
						{
							yield return message;
						}

						continue;
					}
					else if (elementContext.ElementBuilders.Count == 0)
					{
						continue;
					}

					foreach (ElementBuilder elementBuilder in elementContext.ElementBuilders)
					{
						foreach (LoggerMessage message in elementBuilder.Messages)
						{
							yield return message;
						}
					}
				}
			}
		}

		/// <summary>
		/// Null means Messages keeps every candidate builder.
		/// </summary>
		private readonly Type filterType;

		internal ElementContainer(TElement element, ElementContext context, Type filterType) : this()
		{
			Element = element;
			this.context = context;
			this.filterType = filterType;
		}
	}
}
