/*
 * Helpers that call Dispose but catch any exception it throws and write it to the debug output
 * instead of letting it propagate. The single-object SafeDispose and SafeTryDispose variants
 * return default when Dispose succeeds and the original object when it throws, so a caller can
 * assign the result back to its field. The sequence variants try every element and return how many
 * failed. DisposeActor and DisposeFunc pair a delegate with an argument so that leaving a using
 * block runs the delegate on that argument.
 */
namespace LorreNor.Shared
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	internal class DisposeActor<TItem> : IDisposable
		where TItem : class
	{
		TItem item;
		Action<TItem> action;

		public DisposeActor(Action<TItem> action, TItem item)
		{
			this.action = action;
			this.item = item;
		}
		/// <summary>
		/// The delegate runs only when both it and the item are non-null, and both fields are
		/// cleared afterwards, so a second Dispose does nothing.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (action != null && item != null)
			{
				action(item);
			}
			item = null;
			action = null;
			GC.SuppressFinalize(this);
		}
	}

	internal class DisposeFunc<TItemIn, TItemOut> : IDisposable
		where TItemIn : class
	{
		TItemIn item;
		Func<TItemIn, TItemOut> func;

		public DisposeFunc(Func<TItemIn, TItemOut> func, TItemIn item)
		{
			this.func = func;
			this.item = item;
		}
		void IDisposable.Dispose()
		{
			if (func != null && item != null)
			{
				// The function's result is discarded; only its side effect matters here.
				func(item);
			}
			item = null;
			func = null;
			GC.SuppressFinalize(this);
		}
	}


	internal static class DisposeHelpers
	{
		public static TDisposable SafeDispose<TDisposable>(this TDisposable disposingObject)
			where TDisposable : IDisposable
		{
			var item = disposingObject;
			if (item == null)
			{
			}
			else
			{
				try
				{
					item.Dispose();
					// Returning default marks success: with field = field.SafeDispose(), the field
					// becomes null after a clean dispose but keeps its reference when Dispose
					// threw.
					return default(TDisposable);
				}
				catch (Exception exception)
				{
					Debug.WriteLine(string.Format("!!! DISPOSE VIOLATION !!!  Object: [{0}]  Exception: {1}", disposingObject, exception));
					return disposingObject;
				}
			}
			return disposingObject;
		}

		public static int SafeDisposeArray<TDisposable>(this IEnumerable<TDisposable> disposingObjects)
			where TDisposable : IDisposable
		{
			if (disposingObjects == null)
				return 0;
			// Counts failures, not disposed items; null elements are skipped and not counted. For
			// three items where the second throws, the third is still disposed and the result is
			// 1.
			var disposingException = 0;
			foreach (var item in disposingObjects)
			{
				// ReSharper disable once CompareNonConstrainedGenericWithNull
				if (item == null)
				{
				}
				else
					try
					{
						item.Dispose();
					}
					catch (Exception exception)
					{
						disposingException++;
						Debug.WriteLine(string.Format("!!! DISPOSE VIOLATION !!!  Object: [{0}]  Exception: {1}", item, exception));
					}
			}
			return disposingException;
		}
		public static int TrySafeDisposeArray<TObject>(this IEnumerable<TObject> disposingObjects)
		{
			if (disposingObjects == null)
				return 0;
			var disposingException = 0;
			foreach (var pair in disposingObjects)
			{
				// Elements that do not implement IDisposable are skipped without being counted, so
				// a sequence of any type can be passed.
				var item = pair as IDisposable;

				if (item == null)
				{
				}
				else
					try
					{
						item.Dispose();
					}
					catch (Exception exception)
					{
						disposingException++;
						Debug.WriteLine(string.Format("!!! DISPOSE VIOLATION !!!  Object: [{0}]  Exception: {1}", item, exception));
					}
			}
			return disposingException;
		}

		/// <summary>
		/// The out parameter is set on every path and is non-null only when Dispose threw, which is
		/// also the only case where a non-null object comes back.
		/// </summary>
		public static TDisposable SafeDispose<TDisposable>(this TDisposable disposingObject, out Exception exception)
			where TDisposable : IDisposable
		{
			var item = disposingObject;
			if (item == null)
			{
				exception = null;
			}
			else
			{
				try
				{
					item.Dispose();
					exception = null;
					return default(TDisposable);
				}
				catch (Exception currentException)
				{
					exception = currentException;
					Debug.WriteLine(string.Format("!!! DISPOSE VIOLATION !!!  Object: [{0}]  Exception: {1}", disposingObject, currentException));
					return disposingObject;
				}
			}
			return disposingObject;
		}

		public static TDisposable SafeTryDispose<TDisposable>(this TDisposable disposingObject)
			where TDisposable : class
		{
			// The class constraint lets any reference in; one that does not implement IDisposable
			// is returned unchanged, so a non-null result can mean either a non-disposable object
			// or a failed dispose.
			var item = disposingObject as IDisposable;
			if (item == null)
			{
			}
			else
			{
				try
				{
					item.Dispose();
					return default(TDisposable);
				}
				catch (Exception exception)
				{
					Debug.WriteLine(string.Format("!!! DISPOSE VIOLATION !!!  Object: [{0}]  Exception: {1}", disposingObject, exception));
					return disposingObject;
				}
			}
			return disposingObject;
		}
		public static TDisposable SafeTryDispose<TDisposable>(this TDisposable disposingObject, out Exception exception)
			where TDisposable : class
		{
			var item = disposingObject as IDisposable;
			if (item == null)
			{
				exception = null;
			}
			else
			{
				try
				{
					item.Dispose();
					exception = null;
					return default(TDisposable);
				}
				catch (Exception currentException)
				{
					exception = currentException;
					Debug.WriteLine(string.Format("!!! DISPOSE VIOLATION !!!  Object: [{0}]  Exception: {1}", disposingObject, currentException));
					return disposingObject;
				}
			}
			return disposingObject;
		}
	}
}
