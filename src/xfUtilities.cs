using System;
using System.Diagnostics;

namespace xfODBCSpecialization
{
    class xfUtilities
    {
        /// <summary>
        /// Builds one event log line: message, description when non-empty, inner message, then a
        /// shortened stack trace.
        /// </summary>
        public static void writeToEventLog(Exception xe, string desc)
        {
            string logMessage = xe.Message;
            if (desc.Length > 0)
            {
                logMessage += " " + desc;
            }
            if (xe.InnerException != null)
            {
                logMessage += "; " + xe.InnerException.Message;
            }
            logMessage += "; " + xfUtilities.stackTrace(xe);

            // Logging failures, such as a missing event source or no permission, are swallowed so
            // logging never hides the original exception.
            try
            {
                using (EventLog el = new EventLog())
                {
                    el.Source = "xfOdbcSpecialization";
                    el.WriteEntry(logMessage, EventLogEntryType.Error);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Inner exception trace comes first because it holds the deepest frames.
        /// </summary>
        private static string stackTrace(Exception xe)
        {
            string stackTrace = "";
            if (xe.InnerException != null)
            {
                stackTrace += xe.InnerException.StackTrace;
            }
            stackTrace += xe.StackTrace;

            //Try and make the stack trace as concise as possible since
            //we have such small fields available, get rid of anything
            //before the first bribevik entry in the stack trace because
            //that is going to be there
            int pos = stackTrace.IndexOf("at Bribevik");
            // When an "at Bribevik" frame exists, only the frame just above it and that frame
            // itself are kept.
            if (-1 != pos)
            {
                //found it, save off the first entry and then
                //whack the top of the stack trace
                String firstEntry = "";
                String firstBribevikEntry = "";
                // Searching from pos + 1 skips the "at " of the current frame and finds the start
                // of the next one; without a next frame the rest of the string is kept.
                int end = stackTrace.IndexOf("at ", pos + 1);
                if (-1 != end && end > pos)
                {
                    firstBribevikEntry = stackTrace.Substring(pos, end - pos);
                }
                else
                {
                    firstBribevikEntry = stackTrace.Substring(pos);
                }
                String topEntries = stackTrace.Substring(0, pos);
                end = topEntries.LastIndexOf("at ");
                if (-1 != end)
                {
                    firstEntry = topEntries.Substring(end);
                }
                stackTrace = firstEntry + firstBribevikEntry;
            }

            return stackTrace;
        }
    }
}
