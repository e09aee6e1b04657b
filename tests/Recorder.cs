/*
 * Implements every listener and callback interface the wrapper exposes as one recorder. Each call
 * becomes a string of the callback name and its values, appended to events. Tests compare these
 * lists to expected sequences, and set act to throw or to cancel from inside a callback.
 */
using System;
using System.Collections.Generic;

namespace vc_cli.Tests
{
    // Records what the wrapper tells it; act, when set, runs first on each event.
    class Recorder : SessionListener, Session.GetUserNameCallback, Session.UploadLogFileCallback, ContactChangedListener, MessageHandler,
        ConferenceListener, Conference.ShareStatusCallback, LogUploadClient.Callback
    {
        public List<string> events = new List<string>();
        public List<Message> messages = new List<Message>();
        /// <summary>
        /// Defaults to doing nothing; tests replace it to throw or to cancel.
        /// </summary>
        public Action<string> act = e => { };

        /// <summary>
        /// act runs before the event is appended. An event whose act throws is therefore never
        /// recorded, while an act that cancels still leaves the current event recorded.
        /// </summary>
        void Record(string e) { act(e); events.Add(e); }
        public void onAuthSuccess() { Record("onAuthSuccess"); }
        public void onLogin() { Record("onLogin"); }
        public void onLogout(string message) { Record("onLogout " + message); }
        /// <summary>
        /// Error callbacks append directly and skip act. A recorder that throws on every event can
        /// therefore still record the error it caused.
        /// </summary>
        public void onError(SessionException e) { events.Add("onError " + e.getError() + " " + e.getDetailError() + " " + e.Message); }
        public void onGetUserNameSuccess(string userName) { Record("onGetUserNameSuccess " + userName); }
        public void onProgress(int progress, int total) { Record("onProgress " + progress + " " + total); }
        public void onFinished() { Record("onFinished"); }
        public void onCanceled() { Record("onCanceled"); }
        /// <summary>
        /// Messages are kept as objects in messages rather than in events, and they skip act.
        /// </summary>
        public void onMessage(Message message) { messages.Add(message); }
        public void onConferenceActive(bool isPrivate, string confId) { Record("onConferenceActive " + isPrivate + " " + confId); }
        public void onConferenceEnded() { Record("onConferenceEnded"); }
        public void onInviteCancelled() { Record("onInviteCancelled"); }
        public void onInviteTrying() { Record("onInviteTrying"); }
        public void onInviting() { Record("onInviting"); }
        public void onJoinAccepted(string confId) { Record("onJoinAccepted " + confId); }
        public void onLeaving() { Record("onLeaving"); }
        public void onRoomCreated() { Record("onRoomCreated"); }
        public void onShare(bool isAdding) { Record("onShare " + isAdding); }
        public void onKeyNotice(uint code, uint count) { Record("onKeyNotice " + code + " " + count); }
        /// <summary>
        /// Enum values print as their integers.
        /// </summary>
        public void onParticipantClicked(string cid, MediaType mediaType, ButtonId buttonId, uint count) { Record("onParticipantClicked " + cid + " " + (int) mediaType + " " + (int) buttonId + " " + count); }
        public void onConferenceError(ConferenceException e) { events.Add("onConferenceError " + e.getError() + " " + e.getDetailError() + " " + e.Message); }
        public void onAddShare(bool succeeded, IntPtr windowHandle) { Record("onAddShare " + succeeded + " " + windowHandle); }
        public void onRemoveShare(bool succeeded, IntPtr windowHandle) { Record("onRemoveShare " + succeeded + " " + windowHandle); }
    }
}
