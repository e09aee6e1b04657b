// Stand-in for the SDK's log upload client (vc::LogUploadClient): sends a file in 1024-byte
// chunks, reporting each to its native callback, until the file ends or cancel is asked.
using System;
using System.IO;

namespace vc
{
    internal struct LogUploadClient
    {
        internal bool canceled;
    }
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

    internal static unsafe vc.LogUploadClient* LogUploadClient_new()
    {
        vc.LogUploadClient* self = (vc.LogUploadClient*) @new((uint) sizeof(vc.LogUploadClient));
        *self = new vc.LogUploadClient();
        return self;
    }

    internal static unsafe void LogUploadClient_delete(vc.LogUploadClient* self)
    {
        delete(self);
    }

    internal static unsafe void LogUploadClient_upload(vc.LogUploadClient* self, char* filePath, LogUploadClientCallback* callback)
    {
        IntPtr target = (IntPtr) callback;
        if (UploadFile(new string(filePath), &self->canceled, (sent, total) => LogUploadClientCallback_onProgress((LogUploadClientCallback*) target, sent, total)))
        {
            LogUploadClientCallback_onFinished(callback);
        }
        else
        {
            LogUploadClientCallback_onCanceled(callback);
        }
    }

    internal static unsafe void LogUploadClient_cancel(vc.LogUploadClient* self)
    {
        self->canceled = true;
    }
}
