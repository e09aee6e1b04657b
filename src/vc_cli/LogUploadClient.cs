using System;

namespace vc_cli
{
    public class LogUploadClient
    {
        public interface Callback
        {
            void onCanceled();
            void onFinished();
            void onProgress(int progress, int total);
        }
    }
}
