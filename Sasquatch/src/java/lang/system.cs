using System;

namespace java.lang
{
	public static class system
	{
		public static void  gc()
		{
		}

		/// <summary>
		/// Milliseconds since the Unix epoch, in UTC. The effect timers subtract two readings of
		/// it.
		/// </summary>
		public static long currentTimeMillis()
		{
			// Doesn't take leap seconds into account
			return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
