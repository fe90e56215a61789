/*
 * Formats an exception chain as text, walking from the outermost exception through each
 * InnerException.
 */
using System;
using System.Linq;
using System.Text;

namespace System {
    /// <summary>
    /// Extend Exception class to get all InnerExceptions
    /// </summary>
    public static class ExceptionExtensions {
        /// <summary>
        /// Get all messages thrown. starting from the top most exception
        /// down to the inner-most exception with [EOL]
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string GetAllMessagesAndStackTrace(this Exception ex) {
            StringBuilder builder = new StringBuilder();

            // Numbering starts at 1, so an exception with one inner exception yields blocks headed
            // "Exception #1" and "Exception #2", each with its message and stack trace. A null
            // exception gives an empty string.
            int stepIndex = 1;

            while (ex != null) {
                builder.AppendLine(string.Format("Exception #{0}", stepIndex));
                builder.AppendLine(string.Format("Message: {0}", ex.Message));
                builder.AppendLine(string.Format("StackTrace: {0}", ex.StackTrace));

                stepIndex++;
                ex = ex.InnerException;
            }

            return builder.ToString();
        }
    }
}
