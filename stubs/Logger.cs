// Stand-in for the SDK's native logger (util::Logger): appends "DEBUG text" and "ERROR text"
// lines to vc.log in the working directory.
using System;
using System.IO;

namespace util
{
    internal struct Logger { }
}

internal partial class Module1
{
    private static unsafe util.Logger* nativeLogger;

    internal static unsafe util.Logger* Logger_getNativeInstance()
    {
        if (null == nativeLogger)
        {
            nativeLogger = (util.Logger*) @new(1);
        }
        return nativeLogger;
    }

    internal static unsafe void Logger_debug(util.Logger* self, char* text)
    {
        File.AppendAllText("vc.log", "DEBUG " + new string(text) + Environment.NewLine);
    }

    internal static unsafe void Logger_error(util.Logger* self, char* text)
    {
        File.AppendAllText("vc.log", "ERROR " + new string(text) + Environment.NewLine);
    }
}
