/*
 * Wraps a native vc.LogUploadClient and one native callback object, both allocated in the
 * constructor and freed together by releaseNative. upload points the callback's holder at the
 * caller's Callback, then passes the file path to the native upload as a pinned UTF-16 pointer;
 * progress, finish and cancel events come back through that Callback. cancel forwards to the
 * native client. Dispose ends in releaseNative, which does nothing once the client pointer is
 * null.
 */
using System;

namespace vc_cli
{
    public class LogUploadClient : IDisposable
    {
        public interface Callback
        {
            void onCanceled();
            void onFinished();
            void onProgress(int progress, int total);
        }

        internal unsafe vc.LogUploadClient* m_vcLogUploadClient;
        private unsafe LogUploadClientCallback* m_logUploadClientCallback;

        public unsafe LogUploadClient()
        {
            this.m_vcLogUploadClient = Module1.LogUploadClient_new();
            this.m_logUploadClientCallback = Module1.LogUploadClientCallback_new();
        }

        /// <summary>
        /// Events go to callback; with a null callback they are dropped.
        /// </summary>
        public unsafe void upload(string filePath, Callback callback)
        {
            util_cli.Logger.getInstance().debug("LogUploadClient::upload()", new Object[] { });
            // Set on every upload, so each upload reports to the callback it was given; the holder
            // sits at byte offset 4 of the native callback.
            Module1.LogUploadClientCallbackHolder_set((LogUploadClientCallbackHolder*) ((byte*) this.m_logUploadClientCallback + 4), callback);
            // fixed pins the string and gives a pointer to its zero-terminated UTF-16 characters,
            // valid only inside this block; a null filePath gives a null pointer.
            fixed (char* filePathPtr = filePath)
            {
                Module1.LogUploadClient_upload(this.m_vcLogUploadClient, filePathPtr, this.m_logUploadClientCallback);
            }
        }

        public unsafe void cancel()
        {
            util_cli.Logger.getInstance().debug("LogUploadClient::cancel()", new Object[] { });
            Module1.LogUploadClient_cancel(this.m_vcLogUploadClient);
        }

        public unsafe void releaseNative()
        {
            // The callback is freed before the client, and nulling the client pointer makes later
            // calls skip both frees.
            if (null != this.m_vcLogUploadClient)
            {
                Module1.LogUploadClientCallback_deletingDestructor(this.m_logUploadClientCallback, 1);
                Module1.LogUploadClient_delete(this.m_vcLogUploadClient);
                this.m_vcLogUploadClient = null;
            }
        }

        private void _Dispose()
        {
            this.releaseNative();
        }

        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
            this.releaseNative();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
