/*
 * Static helpers for reading result codes, checking whether a logger would emit a level, and
 * stepping a log-detail depth up or down one notch. The members share no state except the class
 * logger, and none of them needs to be called in any particular order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using NLog;
using NLog.Targets;
using NLog.Config;
using Crisis;

namespace Crisis
{
    [Serializable()]
    public class IdLibrary
    {
        public const string DEFT_DBNAME = "OfficeDemo";
        public const string DEFT_USERID = "OfficeDemoUser";
        public const string DEFT_USERPASSWORD = "<db-password>";
        
        /// <summary>
        /// A StringWriter that reports UTF-8 as its encoding, so an XML writer using it declares
        /// utf-8 in the XML header rather than the default UTF-16.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }

        public static String                CLASS_NAME            = typeof(IdLibrary).ToString();
        private static Logger               logger                = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only SUCCESS counts as no error, so NOTFOUND and FAIL both return true.
        /// </summary>
        public static bool AnyIdError(TriResult aResult)
        {
            if (TriResult.SUCCESS == aResult)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        /// <summary>
        /// Error always passes, whatever the logger is set to; Fatal, Off or any other level not
        /// listed returns false.
        /// </summary>
        public static bool WithinLoggerLevel(Logger aLogger, LogLevel aLevel)
        {
            if (
                       (LogLevel.Trace  == aLevel && aLogger.IsTraceEnabled)
                    || (LogLevel.Debug  == aLevel && aLogger.IsDebugEnabled)
                    || (LogLevel.Info   == aLevel && aLogger.IsInfoEnabled)
                    || (LogLevel.Warn   == aLevel && aLogger.IsWarnEnabled)
                    || (LogLevel.Error  == aLevel)
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public enum TriResult { SUCCESS, NOTFOUND, FAIL }

        public enum LogDocDepth { MAX, FULL, MODERATE, MINIMUM }

        /// <summary>
        /// Goes MINIMUM to MODERATE to FULL to MAX. Both FULL and MAX fall through to MAX, so MAX
        /// is the ceiling.
        /// </summary>
        public static LogDocDepth NextDepthHigher(LogDocDepth aCurDepth)
        {
            switch (aCurDepth)
            {
                case LogDocDepth.MODERATE   : return LogDocDepth.FULL;
                case LogDocDepth.MINIMUM    : return LogDocDepth.MODERATE;
            }
            return LogDocDepth.MAX;
        }

        /// <summary>
        /// The mirror of NextDepthHigher: goes MAX to FULL to MODERATE to MINIMUM. Both MODERATE
        /// and MINIMUM give MINIMUM, so MINIMUM is the floor.
        /// </summary>
        public static LogDocDepth NextDepthLower(LogDocDepth aCurDepth)
        {
            switch (aCurDepth)
            {
                case LogDocDepth.MAX    : return LogDocDepth.FULL;
                case LogDocDepth.FULL   : return LogDocDepth.MODERATE;
            }
            return LogDocDepth.MINIMUM;
        }
    }
}
