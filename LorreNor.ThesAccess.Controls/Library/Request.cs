/*
 * Holds a query against one named classifier: the fields to fetch, the filters and the sort
 * orders. They are collected through the Add methods and given out only as read-only views, so
 * every entry has passed those methods' checks.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.ThesAccess.Library
{
	/// <summary> Запрос выборки из классификатора: поля, условия отбора и сортировки </summary>
	[Serializable]
	public class Request
	{
		private readonly List<string> _fetchFields = new List<string>();
		private readonly List<IFilter> _filters = new List<IFilter>();
		private readonly List<ISortOrder> _sorts = new List<ISortOrder>();

		public Request(string classifierName)
		{
			// Both null and an empty name raise ArgumentNullException here, not ArgumentException.
			if (string.IsNullOrEmpty(classifierName))
				throw new ArgumentNullException("classifierName");
			ClassifierName = classifierName;
		}

		public string ClassifierName { get; private set; }

		/// <summary> Выбираемые поля; пустой список - все поля </summary>
		public IList<string> FetchFields
		{
			// AsReadOnly wraps the live list, so a view taken earlier shows later additions but
			// cannot be changed through the view.
			get { return _fetchFields.AsReadOnly(); }
		}

		public IList<IFilter> Filters
		{
			get { return _filters.AsReadOnly(); }
		}

		public IList<ISortOrder> Sorts
		{
			get { return _sorts.AsReadOnly(); }
		}

		public void AddFetchField(IEnumerable<string> fields)
		{
			if (fields == null)
				throw new ArgumentNullException("fields");
			foreach (string field in fields)
			{
				// Null or empty names are skipped without error, and duplicates are kept once
				// using case-sensitive comparison; for example, adding ["a", "", "a", "A"] stores
				// "a" and "A".
				if (!string.IsNullOrEmpty(field) && !_fetchFields.Contains(field))
					_fetchFields.Add(field);
			}
		}

		public void AddFilter(IFilter filter)
		{
			if (filter == null)
				throw new ArgumentNullException("filter");
			// Filters, unlike fetch fields, are not deduplicated, and they keep the order in which
			// they were added.
			_filters.Add(filter);
		}

		public void AddSort(ISortOrder sort)
		{
			if (sort == null)
				throw new ArgumentNullException("sort");
			_sorts.Add(sort);
		}
	}
}
