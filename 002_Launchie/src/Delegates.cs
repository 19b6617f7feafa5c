using System;

namespace Launchie
{
	/* Called with the percentage (0..100) of the download or extraction done so far. */
	public delegate void OnProgress (double progress);

	/* Called once after a time-consuming operation succeeds. */
	public delegate void OnDone ();

	/* Called when a connection timed out. */
	public delegate void OnTimeout ();

	/* Called with the error whenever an operation fails. */
	public delegate void OnError (Exception e);
}
