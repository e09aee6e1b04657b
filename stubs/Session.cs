// Stand-in for the SDK's native session (vc::Session): one session with its registered native
// listeners and handlers; login and logout, the user name and the upload of vc.log.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace vc
{
    internal unsafe struct Session
    {
        internal char* cid;
        internal bool uploadCanceled;

        internal static Session* instance;
        internal static readonly List<IntPtr> sessionListeners = new List<IntPtr>();
        internal static readonly List<IntPtr> contactChangedListeners = new List<IntPtr>();
        internal static readonly List<IntPtr> messageHandlers = new List<IntPtr>();
    }
}

internal partial class Module1
{
    internal static unsafe vc.Session* Session_getInstance()
    {
        if (null == vc.Session.instance)
        {
            vc.Session.instance = (vc.Session*) @new((uint) sizeof(vc.Session));
            *vc.Session.instance = new vc.Session();
            Session_setCid(vc.Session.instance, "");
        }
        return vc.Session.instance;
    }

    private static unsafe void Session_setCid(vc.Session* self, string cid)
    {
        Marshal.FreeHGlobal((IntPtr) self->cid);
        self->cid = (char*) Marshal.StringToHGlobalUni(cid);
    }

    internal static unsafe char* Session_getCid(vc.Session* self)
    {
        return self->cid;
    }

    internal static unsafe void Session_login(vc.Session* self, char* cid)
    {
        foreach (IntPtr listener in vc.Session.sessionListeners.ToArray())
        {
            VCSessionListener_onAuthSuccess((VCSessionListener*) listener);
        }
        Session_setCid(self, new string(cid));
        foreach (IntPtr listener in vc.Session.sessionListeners.ToArray())
        {
            VCSessionListener_onLogin((VCSessionListener*) listener);
        }
    }

    internal static unsafe void Session_logout(vc.Session* self)
    {
        string message = "Logged out: " + new string(self->cid);
        Session_setCid(self, "");
        fixed (char* messagePtr = message)
        {
            foreach (IntPtr listener in vc.Session.sessionListeners.ToArray())
            {
                VCSessionListener_onLogout((VCSessionListener*) listener, messagePtr);
            }
        }
    }

    internal static unsafe void Session_addSessionListener(vc.Session* self, VCSessionListener* listener)
    {
        vc.Session.sessionListeners.Add((IntPtr) listener);
    }

    internal static unsafe void Session_removeSessionListener(vc.Session* self, VCSessionListener* listener)
    {
        vc.Session.sessionListeners.Remove((IntPtr) listener);
    }

    internal static unsafe void Session_addContactChangedListener(vc.Session* self, VCContactChangedListener* listener)
    {
        vc.Session.contactChangedListeners.Add((IntPtr) listener);
    }

    internal static unsafe void Session_removeContactChangedListener(vc.Session* self, VCContactChangedListener* listener)
    {
        vc.Session.contactChangedListeners.Remove((IntPtr) listener);
    }

    internal static unsafe void Session_addMessageHandler(vc.Session* self, LocalMessageHandler* handler)
    {
        vc.Session.messageHandlers.Add((IntPtr) handler);
    }

    internal static unsafe void Session_removeMessageHandler(vc.Session* self, LocalMessageHandler* handler)
    {
        vc.Session.messageHandlers.Remove((IntPtr) handler);
    }

    internal static unsafe void Session_getUserName(vc.Session* self, SessionGetUserNameCallback* callback)
    {
        SessionGetUserNameCallback_onGetUserNameSuccess(callback, self->cid);
    }

    internal static unsafe void Session_uploadLogFile(vc.Session* self, SessionUploadLogFileCallback* callback)
    {
        IntPtr target = (IntPtr) callback;
        if (UploadFile("vc.log", &self->uploadCanceled, (sent, total) => SessionUploadLogFileCallback_onProgress((SessionUploadLogFileCallback*) target, sent, total)))
        {
            SessionUploadLogFileCallback_onFinished(callback);
        }
        else
        {
            SessionUploadLogFileCallback_onCanceled(callback);
        }
    }

    internal static unsafe void Session_cancelUploadingLogFile(vc.Session* self)
    {
        self->uploadCanceled = true;
    }
}
