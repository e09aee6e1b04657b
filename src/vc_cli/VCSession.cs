/*
 * Wraps one native session behind a lazily created singleton and connects managed listeners,
 * handlers and callbacks to native counterparts. Each add method records the managed object in a
 * dictionary with a link that owns its native wrapper, then registers that wrapper with the
 * session. Each remove method unregisters the wrapper, drops the entry and disposes the link. The
 * constructor allocates three native callback objects; getUserName and uploadLogFile reuse two of
 * them, storing the managed callback before each request. releaseNative frees them, removes every
 * registration, detaches the process-wide exception logging and clears the singleton, so the next
 * getInstance builds a fresh Session.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace vc_cli
{
    public partial class Session : IDisposable
    {

        /// <summary>
        /// Values follow declaration order, Idle 0 through Closed 4.
        /// </summary>
        public enum State 
	    {
		    Idle, /*!< IDLE state which is default state. */
		    LoggingIn, /*!< LOGGING_IN state. */
		    LoggingOut, /*!< LOGGING_OUT state. */
		    Online, /*!< ONLINE state which means login had been already completed. */
		    Closed /*!< CLOSED state. */
	    };

        /// <summary>
        /// Explicit values: AVAILABLE 0, CHAT 1, OFFLINE 2, whatever the listing order.
        /// </summary>
        public enum PresenceStateType
        {
            OFFLINE = 2, /*!< Target status is offline. */     
            AVAILABLE = 0, /*!< Target status is available. */
            CHAT = 1, /*!< Target status is chat. */
        }

        /// <summary>
        /// Plain key/value pair with public, mutable fields.
        /// </summary>
        public class ConfigureEntity
        {
            public String key;
            public String value;
            public ConfigureEntity(String key, String value)
            {
                this.key = key;
                this.value = value;
            }
        }

        /// <summary>
        /// Receiver for uploadLogFile; onProgress reports progress out of total.
        /// </summary>
        public interface UploadLogFileCallback
        {
            void onFinished(); /*!< Upload logging is finished. */
            void onProgress(int progress, int total); /*!< Chunk file of a log is uploaded. */
            void onCanceled(); /*!< Upload logging is cancelled. */
            void onError(SessionException sessionException); /*!< Upload logging failed. */
        }

        public interface GetUserNameCallback
        {
            void onGetUserNameSuccess(string userName);
        }

        public interface ContactRequestCallback
        {
            void onContactRequestSuccess(Contact contact);
            void onContactRequestFail(SessionException sessionException);
        }

        /// <summary>
        /// Subscribed to AppDomain.UnhandledException by the constructor; it logs the exception
        /// text and then the current stack trace. The empty catch keeps a logging failure from
        /// raising a second exception inside the handler.
        /// </summary>
        private static void OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                string errorLog = "OnCurrentDomainUnhandledException: " + e.ExceptionObject.ToString() + "\n";
                // Environment.StackTrace is the stack of this handler call, not of the original
                // fault, and is appended after the exception's own trace.
                errorLog += Environment.StackTrace;
                util_cli.Logger.getInstance().error("{0}", new Object[] { errorLog });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same logging for exceptions raised on Windows Forms UI threads, through
        /// Application.ThreadException.
        /// </summary>
        private static void OnThreadException(Object sender, System.Threading.ThreadExceptionEventArgs e)
        {

            try
            {
                string errorLog = "OnThreadException: " + e.Exception.ToString() + "\n";
                errorLog += Environment.StackTrace;
                util_cli.Logger.getInstance().error("{0}", new Object[] { errorLog });
            }
            catch (Exception)
            {
                
            }
        }


        /// <summary>
        /// Copies the native cid string into a new managed string on each call.
        /// </summary>
        public unsafe string getCid()
        {
            util_cli.Logger.getInstance().debug("Session::getCid()", new Object[] { });
            return new string(Module1.Session_getCid(this.m_vcSession));
        }

        /// <summary>
        /// Created on the first call; releaseNative sets instance back to null, so a later call
        /// builds a new Session.
        /// </summary>
        public static Session getInstance()
        {
            if (null == instance)
            {
                instance = new Session();
            }
            return instance;
        }

        /// <summary>
        /// Private, so construction only goes through getInstance. It gets the native session,
        /// subscribes the two static exception loggers, creates the three registration maps and
        /// allocates the three native callback objects that releaseNative later frees.
        /// </summary>
        private unsafe Session()
        {
            this.m_vcSession = Module1.Session_getInstance();
            // These static handlers are unsubscribed in releaseNative, so a Session created after
            // a release subscribes once more rather than twice.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            Application.ThreadException += OnThreadException;
            this.m_sessionListenerLinkMap = new Dictionary<SessionListener, SessionListenerLink>();
            this.m_contactChangedListenerLinkMap = new Dictionary<ContactChangedListener, ContactChangedListenerLink>();
            this.m_messageHandlerLinkMap = new Dictionary<MessageHandler, MessageHandlerLink>();
            this.m_sessionContactRequestCallback = Module1.SessionContactRequestCallback_new();
            this.m_sessionGetUserNameCallback = Module1.SessionGetUserNameCallback_new();
            this.m_sessionUploadLogFileCallback = Module1.SessionUploadLogFileCallback_new();
        }

        /// <summary>
        /// Only the token's cid reaches the native login; the access token itself is not passed.
        /// </summary>
        public unsafe void login(AuthToken token)
        {
            util_cli.Logger.getInstance().debug("Session::login()", new Object[] { });
            fixed (char* cid = token.getCid())
            {
                Module1.Session_login(this.m_vcSession, cid);
            }
        }

        public unsafe void logout()
        {
            util_cli.Logger.getInstance().debug("Session::logout()", new Object[] { });
            Module1.Session_logout(this.m_vcSession);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a listener that is already registered,
        /// before any native wrapper is created, so a duplicate adds nothing.
        /// </summary>
        public unsafe void addSessionListener(SessionListener listener)
        {
            util_cli.Logger.getInstance().debug("Session::addSessionListener()", new Object[] { });
            SessionListenerLink link = new SessionListenerLink();
            this.m_sessionListenerLinkMap.Add(listener, link);
            // The link owns this wrapper from here on; it is freed when the link is disposed in
            // removeSessionListener.
            link.m_VCSessionListener = Module1.VCSessionListener_new(listener);
            Module1.Session_addSessionListener(this.m_vcSession, link.m_VCSessionListener);
        }

        public unsafe void removeSessionListener(SessionListener listener)
        {
            util_cli.Logger.getInstance().debug("Session::removeSessionListener()", new Object[] { });
            SessionListenerLink link;
            // A listener that was never added is ignored.
            if (this.m_sessionListenerLinkMap.TryGetValue(listener, out link))
            {
                // Unregisters the wrapper before link.Dispose frees it, so the native session does
                // not keep a pointer to freed memory.
                Module1.Session_removeSessionListener(this.m_vcSession, link.m_VCSessionListener);
                this.m_sessionListenerLinkMap.Remove(listener);
                link.Dispose();
            }
        }

        /// <summary>
        /// Same pattern as addSessionListener, for contact-change listeners; a duplicate throws
        /// before any native wrapper exists.
        /// </summary>
        public unsafe void addContactChangedListener(ContactChangedListener listener)
        {
            util_cli.Logger.getInstance().debug("Session::addContactChangedListener()", new Object[] { });
            ContactChangedListenerLink link = new ContactChangedListenerLink();
            this.m_contactChangedListenerLinkMap.Add(listener, link);
            link.m_VCContactChangedListener = Module1.VCContactChangedListener_new(listener);
            Module1.Session_addContactChangedListener(this.m_vcSession, link.m_VCContactChangedListener);
        }

        /// <summary>
        /// Unregisters, drops the entry, then frees the wrapper; unknown listeners are ignored.
        /// </summary>
        public unsafe void removeContactChangedListener(ContactChangedListener listener)
        {
            util_cli.Logger.getInstance().debug("Session::removeContactChangedListener()", new Object[] { });
            ContactChangedListenerLink link;
            if (this.m_contactChangedListenerLinkMap.TryGetValue(listener, out link))
            {
                Module1.Session_removeContactChangedListener(this.m_vcSession, link.m_VCContactChangedListener);
                this.m_contactChangedListenerLinkMap.Remove(listener);
                link.Dispose();
            }
        }

        /// <summary>
        /// Same pattern for message handlers; each handler gets its own native handler wrapper.
        /// </summary>
        public unsafe void addMessageHandler(MessageHandler handler)
        {
            util_cli.Logger.getInstance().debug("Session::addMessageHandler()", new Object[] { });
            MessageHandlerLink link = new MessageHandlerLink();
            this.m_messageHandlerLinkMap.Add(handler, link);
            link.m_VCMessageHandler = Module1.LocalMessageHandler_new(handler);
            Module1.Session_addMessageHandler(this.m_vcSession, link.m_VCMessageHandler);
        }

        /// <summary>
        /// Same order as the other removes: unregister, drop the entry, then dispose the link.
        /// </summary>
        public unsafe void removeMessageHandler(MessageHandler handler)
        {
            util_cli.Logger.getInstance().debug("Session::removeMessageHandler()", new Object[] { });
            MessageHandlerLink link;
            if (this.m_messageHandlerLinkMap.TryGetValue(handler, out link))
            {
                Module1.Session_removeMessageHandler(this.m_vcSession, link.m_VCMessageHandler);
                this.m_messageHandlerLinkMap.Remove(handler);
                link.Dispose();
            }
        }

        /// <summary>
        /// Stores the managed callback in the holder reached 4 bytes into the native callback
        /// object, then starts the request with that object. The same native object serves every
        /// call.
        /// </summary>
        public unsafe void getUserName(GetUserNameCallback callback)
        {
            util_cli.Logger.getInstance().debug("Session::getUserName()", new Object[] { });
            Module1.GetUserNameCallbackHolder_set((GetUserNameCallbackHolder*) ((byte*) this.m_sessionGetUserNameCallback + 4), callback);
            Module1.Session_getUserName(this.m_vcSession, this.m_sessionGetUserNameCallback);
        }

        /// <summary>
        /// Same pattern as getUserName, with the upload callback object.
        /// </summary>
        public unsafe void uploadLogFile(UploadLogFileCallback callback)
        {
            util_cli.Logger.getInstance().debug("Session::uploadLogFile()", new Object[] { });
            Module1.UploadLogFileCallbackHolder_set((UploadLogFileCallbackHolder*) ((byte*) this.m_sessionUploadLogFileCallback + 4), callback);
            Module1.Session_uploadLogFile(this.m_vcSession, this.m_sessionUploadLogFileCallback);
        }

        public unsafe void cancelUploadingLogFile()
        {
            util_cli.Logger.getInstance().debug("Session::cancelUploadingLogFile()", new Object[] { });
            Module1.Session_cancelUploadingLogFile(this.m_vcSession);
        }

        /// <summary>
        /// Frees the native callbacks, removes every listener and handler through its link and
        /// clears the singleton; a second call finds nothing left to free.
        /// </summary>
        public unsafe void releaseNative()
        {
            // The three callback pointers are set together in the constructor and cleared together
            // here, so testing one covers all three.
            if (null != this.m_sessionContactRequestCallback)
            {
                Module1.SessionContactRequestCallback_deletingDestructor(this.m_sessionContactRequestCallback, 1);
                Module1.SessionGetUserNameCallback_deletingDestructor(this.m_sessionGetUserNameCallback, 1);
                Module1.SessionUploadLogFileCallback_deletingDestructor(this.m_sessionUploadLogFileCallback, 1);
                this.m_sessionContactRequestCallback = null;
                this.m_sessionGetUserNameCallback = null;
                this.m_sessionUploadLogFileCallback = null;
            }
            // The keys are copied into a list first, because removeSessionListener removes entries
            // from the dictionary, and changing a dictionary while enumerating it throws.
            foreach (SessionListener listener in new List<SessionListener>(this.m_sessionListenerLinkMap.Keys))
            {
                this.removeSessionListener(listener);
            }
            foreach (ContactChangedListener listener in new List<ContactChangedListener>(this.m_contactChangedListenerLinkMap.Keys))
            {
                this.removeContactChangedListener(listener);
            }
            foreach (MessageHandler handler in new List<MessageHandler>(this.m_messageHandlerLinkMap.Keys))
            {
                this.removeMessageHandler(handler);
            }
            // Detaches the exception loggers that the constructor attached.
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
            Application.ThreadException -= OnThreadException;
            // Clears the singleton, so getInstance creates a new Session, with new native callback
            // objects, on its next call.
            instance = null;
        }

        //Static instance
        private static Session instance = null;

        //Callback objects to be allocated
        private unsafe SessionContactRequestCallback* m_sessionContactRequestCallback;
        private unsafe SessionGetUserNameCallback* m_sessionGetUserNameCallback;
        private unsafe SessionUploadLogFileCallback* m_sessionUploadLogFileCallback;

        /// <summary>
        /// Key is the managed object; the value owns its native wrapper and is disposed on removal.
        /// </summary>
        private Dictionary<SessionListener, SessionListenerLink> m_sessionListenerLinkMap;
        private Dictionary<ContactChangedListener, ContactChangedListenerLink> m_contactChangedListenerLinkMap;
        private Dictionary<MessageHandler, MessageHandlerLink> m_messageHandlerLinkMap;

        /// <summary>
        /// Set in the constructor; this class does not delete it in releaseNative.
        /// </summary>
        internal unsafe vc.Session* m_vcSession;
        internal unsafe vc.StaticAnalysisGenericClient* m_vcStaticAnalysisGenericClient;
	    internal unsafe vc.QuestionnaireClient* m_vcQuestionnaireClient;
        internal StaticAnalysisGenericClient m_StaticAnalysisGenericClientInstance;
        internal QuestionnaireClient m_QuestionnaireClientInstance;
    

        private void _Dispose()
        {
            this.releaseNative();
        }

        /// <summary>
        /// Both paths end in releaseNative.
        /// </summary>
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

    /// <summary>
    /// Owns one native session-listener wrapper. deleteLink runs its destructor, frees its memory
    /// and nulls the pointer, so disposing twice frees it once.
    /// </summary>
    internal class SessionListenerLink : IDisposable
    {
        public unsafe VCSessionListener* m_VCSessionListener;

        public unsafe SessionListenerLink()
        {
            this.m_VCSessionListener = null;
        }

        private void _Dispose()
        {
            this.deleteLink();
        }

        private unsafe void deleteLink()
        {
            VCSessionListener* pv = this.m_VCSessionListener;
            if (null != pv)
            {
                // The destructor runs before the memory is freed, so the object is torn down while
                // its storage is still valid.
                Module1.VCSessionListener_destruct(pv);
                Module1.delete(pv);
                this.m_VCSessionListener = null;
            }
        }

        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
            this.deleteLink();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Same ownership as SessionListenerLink, for a contact-changed listener wrapper.
    /// </summary>
    internal class ContactChangedListenerLink : IDisposable
    {
        public unsafe VCContactChangedListener* m_VCContactChangedListener;

        public unsafe ContactChangedListenerLink()
        {
            this.m_VCContactChangedListener = null;
        }

        private void _Dispose()
        {
            this.deleteLink();
        }

        private unsafe void deleteLink()
        {
            VCContactChangedListener* pv = this.m_VCContactChangedListener;
            if (null != pv)
            {
                Module1.VCContactChangedListener_destruct(pv);
                Module1.delete(pv);
                this.m_VCContactChangedListener = null;
            }
        }

        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
            this.deleteLink();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Same ownership as SessionListenerLink, for a native message handler wrapper.
    /// </summary>
    internal class MessageHandlerLink : IDisposable
    {
        public unsafe LocalMessageHandler* m_VCMessageHandler;

        public unsafe MessageHandlerLink()
        {
            this.m_VCMessageHandler = null;
        }

        private void _Dispose()
        {
            this.deleteLink();
        }

        private unsafe void deleteLink()
        {
            LocalMessageHandler* pv = this.m_VCMessageHandler;
            if (null != pv)
            {
                Module1.LocalMessageHandler_destruct(pv);
                Module1.delete(pv);
                this.m_VCMessageHandler = null;
            }
        }

        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
            this.deleteLink();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Message whose protocol and body are set after construction; getProtocol and getBody return
    /// null until the setters run.
    /// </summary>
    class LocalMessage : Message
    {
        private string m_strVer;
        private string m_strProtocol;
        private JSONObject m_jsonObject;

        public void SetProtocol(string protocol)
        {
            this.m_strProtocol = protocol;
        }

        /// <summary>
        /// Stores the reference only; the JSONObject's native object is neither copied nor released
        /// here.
        /// </summary>
        public void SetBody(JSONObject json)
        {
            this.m_jsonObject = json;
        }

        public virtual string getProtocol()
        {
            return this.m_strProtocol;
        }

        public virtual JSONObject getBody()
        {
            return this.m_jsonObject;
        }
    }

    public interface SessionListener
    {
        void onAuthSuccess();
        void onLogin();
        void onLogout(string message);
        void onError(SessionException sessionException);
    }

    /// <summary>
    /// Declares no members; the shown code uses it only as a registration key.
    /// </summary>
    public interface ContactChangedListener
    {
    }

    public interface Message
    {
        string getProtocol();
        JSONObject getBody();
    }

    /// <summary>
    /// Implemented by callers and registered through addMessageHandler.
    /// </summary>
    public interface MessageHandler
    {
        void onMessage(Message message);
    }

    public class Contact
    {
    }

    public class StaticAnalysisGenericClient
    {
    }

    public class QuestionnaireClient
    {
    }
}
