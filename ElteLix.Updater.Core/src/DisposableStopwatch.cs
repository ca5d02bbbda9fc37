/*
 * Times a scope. The constructor starts the stopwatch and then calls `logStarted`, and `Dispose`
 * stops it and passes the elapsed time to `logCompleted`, so it is meant to wrap a `using` block.
 */
using System;
using System.Diagnostics;

namespace ElteLix.Updater.Core
{
	using SystemStopwatch = Stopwatch;

	public sealed class DisposableStopwatch : IDisposable
	{
		readonly Action<TimeSpan> _logCompleted;
		readonly SystemStopwatch _stopwatch;

		public DisposableStopwatch(Action logStarted, Action<TimeSpan> logCompleted)
		{
			_logCompleted = logCompleted;
			_stopwatch = SystemStopwatch.StartNew();
			logStarted();
		}

		public void Dispose()
		{
			_stopwatch.Stop();
			_logCompleted(_stopwatch.Elapsed);
		}
	}
}
