using System;
using System.Collections.Generic;

namespace vc_cli.Tests
{
    // Records what the wrapper tells it; act, when set, runs first on each event.
    class Recorder : SessionListener, Session.GetUserNameCallback, Session.UploadLogFileCallback, ContactChangedListener, MessageHandler
    {
        public List<string> events = new List<string>();
        public List<Message> messages = new List<Message>();
        public Action<string> act = e => { };

        void Record(string e) { act(e); events.Add(e); }
        public void onAuthSuccess() { Record("onAuthSuccess"); }
        public void onLogin() { Record("onLogin"); }
        public void onLogout(string message) { Record("onLogout " + message); }
        public void onError(SessionException e) { events.Add("onError " + e.getError() + " " + e.getDetailError() + " " + e.Message); }
        public void onGetUserNameSuccess(string userName) { Record("onGetUserNameSuccess " + userName); }
        public void onProgress(int progress, int total) { Record("onProgress " + progress + " " + total); }
        public void onFinished() { Record("onFinished"); }
        public void onCanceled() { Record("onCanceled"); }
        public void onMessage(Message message) { messages.Add(message); }
    }
}
