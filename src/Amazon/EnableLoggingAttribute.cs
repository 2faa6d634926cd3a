/*
 * Defines combinable logging-target flags, where 3 means both targets, and a three-level response
 * logging choice.
 */
using System;

namespace Amazon
{
    [Flags]
    public enum LoggingOptions
    {
        None = 0,
        Log4Net = 1,
        SystemDiagnostics = 2
    }

    public enum ResponseLoggingOption
    {
        Never,
        OnError,
        Always,
    }
}
