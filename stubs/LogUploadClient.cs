// Stand-in for the SDK's log upload client (vc::LogUploadClient): sends a file in 1024-byte
// chunks until the file ends or cancel is asked.
using System;
using System.IO;

namespace vc
{
    internal struct LogUploadClient { }
}

internal partial class Module1
{
    /// <summary>
    /// Sends the file in 1024-byte chunks, calling progress(sent, total) after each; returns false
    /// when *canceled was set on the way.
    /// </summary>
    internal static unsafe bool UploadFile(string filePath, bool* canceled, Action<int, int> progress)
    {
        byte[] data = File.ReadAllBytes(filePath);
        *canceled = false;
        for (int sent = 0; sent < data.Length && !*canceled; )
        {
            sent = Math.Min(sent + 1024, data.Length);
            progress(sent, data.Length);
        }
        return !*canceled;
    }
}
