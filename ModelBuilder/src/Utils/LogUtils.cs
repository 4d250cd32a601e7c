namespace ModelBuilder.Utils
{
    using System;

    /// <summary>
    /// A logic profiler just for this app, which allows me to easily profile sections
    /// of code by inserting a line at the start and a line at the end,
    /// identified by a string constant.
    /// LogUtils.Start("Some description");
    /// DoSomething()
    /// LogUtils.Stop("Some description");
    /// </summary>
    public static class LogUtils
    {
        /// <summary>
        /// </summary>
        private static String[] events = new String[256];
        /// <summary>
        /// </summary>
        private static long[] startTimes = new long[256];

        /// <summary>
        /// Finds a free event between 0-256 which can be used for logging
        /// </summary>
        /// <returns>ID of the free event</returns>
        private static int FindFreeEvent()
        {
            // Reuses the first slot freed by Stop; at most 256 sections can be open at once.
            for (int i = 0; i < events.Length; i++)
            {
                if (events[i] == null)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// </summary>
        /// <param name="aEvent">Use as just a one time thing. Do not send debug messages with it</param>
        public static void Record(String aEvent)
        {
            if (!Program.DebugMode) return;
        }

        /// <summary>
        /// Record a logging event with attached metadata
        /// </summary>
        /// <param name="aEvent">Event string</param>
        /// <param name="ex">Metadata exception</param>
        public static void Record(String aEvent, Exception ex)
        {
        }

        /// <summary>
        /// Begins an event
        /// </summary>
        /// <param name="aEvent">Name of the event to start</param>
        public static void Start(String aEvent)
        {
            if (!Program.DebugMode) return;

            long now = DateTime.Now.Ticks;

            int format = FindFreeEvent();

            // When all slots are in use the event is silently not timed.
            if (format == -1) return;

            events[format] = aEvent;
            startTimes[format] = now;
        }

        /// <summary>
        /// Stops a currently running event
        /// </summary>
        /// <param name="aEvent">Name of the event to stop</param>
        public static void Stop(String aEvent)
        {
            if (!Program.DebugMode) return;

            long now = DateTime.Now.Ticks;

            // Matches by string equality to the first slot with that name, so nested sections with
            // the same name stop the earliest one.
            int format = Array.IndexOf(events, aEvent);

            if (format == -1) return;

            // Ticks are 100 ns, so dividing by 10000 gives milliseconds.
            long time = (now - startTimes[format]) / 10000L;

            events[format] = null;
        }
    }
}
