/*
 * Wraps a native vc.Conference for managed code. The constructor allocates the native conference
 * together with one attendee-list callback and one share-status callback, and this instance owns
 * all three until releaseNative. Each managed ConferenceListener gets its own native
 * VCConferenceListener, which m_listenerMap records so that removeListener and releaseNative can
 * unregister and free it. addShare and removeShare share the one share-status callback and point
 * it at the caller's callback before each native call. Both paths of Dispose end in releaseNative,
 * which frees nothing further once the conference pointer is null.
 */
using System;
using System.Collections.Generic;

namespace vc_cli
{
    /// <summary>
    /// Has no named members, so any value is only a number; Printer casts it to int to print it.
    /// </summary>
    public enum MediaType
    {
    }

    public enum ButtonId
    {
    }

    public interface ConferenceListener
    {
        void onConferenceActive(bool isPrivate, string confId);
        void onConferenceEnded();
        void onInviteCancelled();
        void onInviteTrying();
        void onInviting();
        void onJoinAccepted(string confId);
        void onLeaving();
        void onRoomCreated();
        void onShare(bool isAdding);
        void onKeyNotice(uint code, uint count);
        void onParticipantClicked(string cid, MediaType mediaType, ButtonId buttonId, uint count);
        void onConferenceError(ConferenceException conferenceException);
    }

    public class Conference : IDisposable
    {
        public interface GetAttendeeListCallback
        {
        }

        public interface ShareStatusCallback
        {
            void onAddShare(bool succeeded, IntPtr windowHandle);
            void onRemoveShare(bool succeeded, IntPtr windowHandle);
        }

        /// <summary>
        /// Set to null by releaseNative, and that null is what keeps a second release from freeing
        /// the callbacks and the conference again.
        /// </summary>
        internal unsafe vc.Conference* m_vcConference;
        private unsafe ConferenceGetAttendeeListCallback* m_getAttendeeListCallback;
        /// <summary>
        /// A single native callback serves both addShare and removeShare; its managed target is
        /// replaced on each call, so the callback passed last receives the next result.
        /// </summary>
        private unsafe ConferenceShareStatusCallback* m_shareStatusCallback;

        /// <summary>
        /// Each managed listener paired with its native VCConferenceListener.
        /// </summary>
        private Dictionary<ConferenceListener, IntPtr> m_listenerMap = new Dictionary<ConferenceListener, IntPtr>();

        /// <summary>
        /// The three native objects allocated here are freed only in releaseNative.
        /// </summary>
        public unsafe Conference()
        {
            this.m_vcConference = Module1.Conference_new();
            this.m_getAttendeeListCallback = Module1.ConferenceGetAttendeeListCallback_new();
            this.m_shareStatusCallback = Module1.ConferenceShareStatusCallback_new();
        }

        public unsafe void addListener(ConferenceListener listener)
        {
            util_cli.Logger.getInstance().debug("Conference::addListener()", new Object[] { });
            VCConferenceListener* native = Module1.VCConferenceListener_new(listener);
            // Dictionary.Add throws ArgumentException for a listener that is already present,
            // before it is registered natively, so each managed listener has at most one native
            // registration.
            this.m_listenerMap.Add(listener, (IntPtr) native);
            Module1.Conference_addListener(this.m_vcConference, native);
        }

        public unsafe void removeListener(ConferenceListener listener)
        {
            util_cli.Logger.getInstance().debug("Conference::removeListener()", new Object[] { });
            IntPtr native;
            // A listener that was never added, or was already removed, is ignored.
            if (this.m_listenerMap.TryGetValue(listener, out native))
            {
                // Unregistered from the native conference before it is freed, so the conference
                // never holds a freed listener.
                Module1.Conference_removeListener(this.m_vcConference, (VCConferenceListener*) native);
                this.m_listenerMap.Remove(listener);
                Module1.VCConferenceListener_deletingDestructor((VCConferenceListener*) native, 1);
            }
        }

        public unsafe void addShare(IntPtr windowHandle, ShareStatusCallback callback)
        {
            util_cli.Logger.getInstance().debug("Conference::addShare()", new Object[] { });
            // The holder sits at byte offset 4 of m_shareStatusCallback, and removeShare sets it
            // the same way.
            Module1.ShareStatusCallbackHolder_set((ShareStatusCallbackHolder*) ((byte*) this.m_shareStatusCallback + 4), callback);
            Module1.Conference_addShare(this.m_vcConference, (HWND__*) windowHandle, this.m_shareStatusCallback);
        }

        public unsafe void removeShare(IntPtr windowHandle, ShareStatusCallback callback)
        {
            util_cli.Logger.getInstance().debug("Conference::removeShare()", new Object[] { });
            Module1.ShareStatusCallbackHolder_set((ShareStatusCallbackHolder*) ((byte*) this.m_shareStatusCallback + 4), callback);
            Module1.Conference_removeShare(this.m_vcConference, (HWND__*) windowHandle, this.m_shareStatusCallback);
        }

        /// <summary>
        /// Removes and frees every listener, then the callbacks and the native conference.
        /// </summary>
        public unsafe void releaseNative()
        {
            // Iterates over a copy of the keys, because removeListener changes the dictionary and
            // iterating it directly would throw InvalidOperationException.
            foreach (ConferenceListener listener in new List<ConferenceListener>(this.m_listenerMap.Keys))
            {
                this.removeListener(listener);
            }
            // Listeners are removed above while m_vcConference is still valid, because
            // removeListener passes it to the native call.
            if (null != this.m_vcConference)
            {
                Module1.ConferenceGetAttendeeListCallback_deletingDestructor(this.m_getAttendeeListCallback, 1);
                Module1.ConferenceShareStatusCallback_deletingDestructor(this.m_shareStatusCallback, 1);
                Module1.Conference_delete(this.m_vcConference);
                this.m_vcConference = null;
            }
        }

        private void _Dispose()
        {
            this.releaseNative();
        }

        /// <summary>
        /// A true argument goes through _Dispose and a false one calls releaseNative directly, so
        /// both end in the same release.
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
}
