/*
 * Catalog of TraceSource objects that can be fetched by name or through a read-only name-keyed
 * dictionary, with an event whose data is an added TraceSource.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI
{
	public interface ITraceSourceCatalogService
	{
		event EventHandler<DataEventArgs<TraceSource>> TraceSourceAdded;
		TraceSource GetTraceSource(string sourceName);
		ReadOnlyDictionary<string, TraceSource> TraceSources { get; }
	}
}
