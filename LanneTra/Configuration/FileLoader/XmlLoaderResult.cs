/*
 * Holds the result of a load: the root of the configuration tree and the critical messages
 * collected during loading. Alerts and element queries walk the root's ElementContext descendants
 * breadth-first through a queue, and each node's children are queued before the node itself is
 * handled. For each node the confirmed builder is used if present, otherwise the list of candidate
 * builders, and nodes with neither are skipped. The enumerations are lazy, so each enumeration
 * walks the tree again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;

namespace LanneTra.Configuration.FileLoader
{
	internal class XmlLoaderResult : IXmlLoaderResult
	{
		private readonly Node rootNode;
		private readonly IReadOnlyList<LoggerMessage> criticalMessages;

		public XmlLoaderResult([NotNull] Node rootNode, [NotNull] IReadOnlyList<LoggerMessage> criticalMessages)
		{
			this.rootNode = rootNode;
			// HasErrors counts only the critical messages passed in here. Error-level builder
			// messages surface through the alerts instead.
			HasErrors = criticalMessages.Count > 0;
			this.criticalMessages = criticalMessages;
		}

		public bool HasErrors { get; }

		/// <summary>
		/// Any stops the lazy walk at the first alert found.
		/// </summary>
		public bool HasAlerts => GetAlerts().Any();

		public IEnumerable<LoggerMessage> GetCriticalMessages()
		{
			return criticalMessages;
		}

		public IEnumerable<LoggerMessage> GetAlerts()
		{
			Queue<ElementContext> queueContext = new Queue<ElementContext>();

			foreach (ElementContext context in rootNode.ChildNodes.OfType<ElementContext>())
			{
				queueContext.Enqueue(context);
			}

			while (queueContext.Count > 0)
			{
				ElementContext context = queueContext.Dequeue();

				foreach (ElementContext childContext in context.ChildNodes.OfType<ElementContext>())
				{
					queueContext.Enqueue(childContext);
				}

				if (context.ConfirmedElementBuilder != null)
				{
					foreach (LoggerMessage message in context.ConfirmedElementBuilder.Messages)
					{
						// Only Critical and Error severities count as alerts, and all other
						// message types are dropped.
						if (message.MessageType is TraceEventType.Critical or TraceEventType.Error)
						{
							yield return message;
						}
					}

					continue;
				}
				else if (context.ElementBuilders.Count == 0)
				{
					continue;
				}

				foreach (ElementBuilder elementBuilder in context.ElementBuilders)
				{
					foreach (LoggerMessage message in elementBuilder.Messages)
					{
						if (message.MessageType is TraceEventType.Critical or TraceEventType.Error)
						{
							yield return message;
						}
					}
				}
			}
		}

		public IEnumerable<ElementContainer<object>> GetElements(string pathQuery = null,
			Type elementAssignableType = null)
		{
			return GetElementsInternal<object>(pathQuery, elementAssignableType);
		}

		/// <summary>
		/// The type argument also serves as the filter, so every confirmed element that is returned
		/// fits TElement.
		/// </summary>
		public IEnumerable<ElementContainer<TElement>> GetElements<TElement>(string pathQuery = null)
		{
			return GetElementsInternal<TElement>(pathQuery, typeof(TElement));
		}

		private IEnumerable<ElementContainer<TElement>> GetElementsInternal<TElement>(string pathQuery = null,
			Type elementAssignableType = null)
		{
			XmlLoaderQuery query = null;

			if (pathQuery != null)
			{
				// The query is parsed once and then matched against each node. Without a query,
				// every node is a candidate.
				query = XmlLoaderQuery.CreateInstance(pathQuery);
			}

			Queue<ElementContext> queueContext = new Queue<ElementContext>();

			foreach (ElementContext context in rootNode.ChildNodes.OfType<ElementContext>())
			{
				queueContext.Enqueue(context);
			}

			while (queueContext.Count > 0)
			{
				ElementContext context = queueContext.Dequeue();

				foreach (ElementContext childContext in context.ChildNodes.OfType<ElementContext>())
				{
					queueContext.Enqueue(childContext);
				}

				// Children were queued before this test, so the descendants of a non-matching node
				// are still searched.
				if (query != null && !query.Match(context))
				{
					continue;
				}

				if (context.ConfirmedElementBuilder != null)
				{
					// With no filter, or when the factory's declared type fits, the element is
					// returned directly. Otherwise the actual instance is tested: a factory
					// declaring object that built a string still passes a string filter.
					if (elementAssignableType == null)
					{
						yield return new ElementContainer<TElement>((TElement) context.ConfirmedElementBuilder.GetElement(),
							context, null);
						continue;
					}
					else if (elementAssignableType.IsAssignableFrom(context.ConfirmedElementBuilder.Factory.ElementType))
					{
						yield return new ElementContainer<TElement>((TElement) context.ConfirmedElementBuilder.GetElement(),
							context, null);
						continue;
					}
					else
					{
						object element = context.ConfirmedElementBuilder.GetElement();

						if (elementAssignableType.IsInstanceOfType(element))
						{
							yield return new ElementContainer<TElement>((TElement) context.ConfirmedElementBuilder.GetElement(),
								context, null);
						}

						continue;
					}
				}
				else if (context.ElementBuilders.Count == 0)
				{
					continue;
				}

				// No builder is confirmed, so there is no element yet and the container holds the
				// default value. With no filter, one container is yielded per node.
				if (elementAssignableType == null)
				{
					yield return new ElementContainer<TElement>(default(TElement), context, null);
					continue;
				}

				// At most one container is yielded per node, triggered by the first builder whose
				// type fits. The filter is passed along so that the container's Messages include
				// only fitting builders.
				foreach (ElementBuilder elementBuilder in context.ElementBuilders)
				{
					if (!elementAssignableType.IsAssignableFrom(elementBuilder.Factory.ElementType))
					{
						continue;
					}

					yield return new ElementContainer<TElement>(default(TElement), context, elementAssignableType);
					break;
				}
			}
		}
	}
}
