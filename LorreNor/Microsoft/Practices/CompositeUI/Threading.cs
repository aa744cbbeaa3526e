using System;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Provides methods to acquire and release the lock on a object.
	/// </summary>
	internal delegate void ReleaseMethod();

	/// <summary>
	/// Provides methods for throw errors when the lock is acquired.
	/// </summary>
	internal delegate void AcquireTimeSpanTimeoutMethod(TimeSpan timeout);

	/// <summary>
	/// Acquires the lock, waiting at most millisecondsTimeout milliseconds. Like the TimeSpan form
	/// above, it signals failure through an error when the lock is not acquired.
	/// </summary>
	internal delegate void AcquireIntTimeoutMethod(int millisecondsTimeout);
}
