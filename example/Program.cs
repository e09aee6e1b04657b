/*
 * Runs the vc_cli bindings end to end as a console demo, printing every event it gets back. It
 * first builds a proxy setting and prints it, and shows how a refused proxy setting surfaces as an
 * exception. It then authenticates, logs a session in, drives a conference through the static
 * Server calls, uploads a log file and delivers one message. Printer implements every listener and
 * callback interface, so a single object receives all events and writes one line, or one line
 * fragment, for each. The nested using blocks fix the lifetimes: the auth client, the token and
 * the session last the whole run, while the conference and the uploader are created and disposed
 * inside it.
 */
using System;
using vc_cli;

namespace Example
{
    // Prints what the session, the conference, the uploads and the message handler tell it.
    class Printer : SessionListener, Session.GetUserNameCallback, Session.UploadLogFileCallback, ConferenceListener, Conference.ShareStatusCallback, LogUploadClient.Callback, MessageHandler
    {
        public void onAuthSuccess() { Console.WriteLine("session: authenticated"); }
        public void onLogin() { Console.WriteLine("session: logged in"); }
        public void onLogout(string message) { Console.WriteLine("session: " + message); }
        public void onError(SessionException e) { Console.WriteLine("session error: " + e.Message); }
        public void onGetUserNameSuccess(string userName) { Console.WriteLine("user name: " + userName); }
        /// <summary>
        /// Uses Write, not WriteLine, so the " progress/total" pieces of one upload follow the
        /// label printed just before the upload on the same line; onFinished or onCanceled then
        /// ends that line.
        /// </summary>
        public void onProgress(int progress, int total) { Console.Write(" {0}/{1}", progress, total); }
        public void onFinished() { Console.WriteLine(" finished"); }
        public void onCanceled() { Console.WriteLine(" canceled"); }
        public void onConferenceActive(bool isPrivate, string confId) { Console.WriteLine("conference: active {0} private={1}", confId, isPrivate); }
        public void onConferenceEnded() { Console.WriteLine("conference: ended"); }
        public void onInviteCancelled() { Console.WriteLine("conference: invite cancelled"); }
        public void onInviteTrying() { Console.WriteLine("conference: invite trying"); }
        public void onInviting() { Console.WriteLine("conference: inviting"); }
        public void onJoinAccepted(string confId) { Console.WriteLine("conference: joined " + confId); }
        public void onLeaving() { Console.WriteLine("conference: leaving"); }
        public void onRoomCreated() { Console.WriteLine("conference: room created"); }
        public void onShare(bool isAdding) { Console.WriteLine("conference: share " + (isAdding ? "added" : "removed")); }
        public void onKeyNotice(uint code, uint count) { Console.WriteLine("conference: key notice {0} x{1}", code, count); }
        /// <summary>
        /// Both enums are cast to int so they print as numbers; a click from bob with media 1,
        /// button 2 and count 1 prints "conference: bob clicked button 2 on media 1 x1".
        /// </summary>
        public void onParticipantClicked(string cid, MediaType mediaType, ButtonId buttonId, uint count) { Console.WriteLine("conference: {0} clicked button {1} on media {2} x{3}", cid, (int) buttonId, (int) mediaType, count); }
        public void onConferenceError(ConferenceException e) { Console.WriteLine("conference error: " + e.Message); }
        public void onAddShare(bool succeeded, IntPtr windowHandle) { Console.WriteLine("share of window {0} added: {1}", windowHandle, succeeded); }
        public void onRemoveShare(bool succeeded, IntPtr windowHandle) { Console.WriteLine("share of window {0} removed: {1}", windowHandle, succeeded); }

        public void onMessage(Message message)
        {
            // Disposed as soon as the counts are printed, so the body lives no longer than this
            // handler call.
            using (JSONObject body = message.getBody())
            {
                Console.WriteLine("message on {0}: {1} strings, {2} ints, {3} bools, {4} int arrays", message.getProtocol(), body.numString(), body.numInt(), body.numBool(), body.numIntArray());
            }
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            // The object array supplies the {0} placeholder, so a run without arguments logs
            // "Example started with 0 arguments".
            util_cli.Logger.getInstance().debug("Example started with {0} arguments", new object[] { args.Length });

            HttpProxySetting proxy = new HttpProxySetting("proxy.example", 8080, true, "user", "secret", true);
            Console.WriteLine("proxy: {0}:{1} enabled={2} authentication={3} user={4}", proxy.getHost(), proxy.getPort(), proxy.isEnabled(), proxy.isAuthenticationEnabled(), proxy.getUsername());
            try
            {
                // Thrown right here, so the catch below always runs and prints "refused proxy
                // setting: port 0 is not valid".
                throw new HttpProxySetting.InvalidProxySettingException("port 0 is not valid");
            }
            catch (HttpProxySetting.InvalidProxySettingException e)
            {
                Console.WriteLine("refused proxy setting: " + e.Message);
            }

            Printer printer = new Printer();
            // C# disposes these three in reverse order when the block ends: first the session,
            // then the token, then the auth client, all after the logout at the end.
            using (AuthClient authClient = new AuthClient())
            using (AuthToken token = authClient.authenticate("example-client", "example-secret", "alice", "password"))
            using (Session session = Session.getInstance())
            {
                Console.WriteLine("token: {0}, expires in {1} s", token.getTokenType(), token.getExpiresIn());
                try
                {
                    // Called with an empty password. Any AuthClientException from it is caught
                    // below and its getError value and message are printed, so the run goes on
                    // with the token obtained above.
                    authClient.authenticate("example-client", "example-secret", "alice", "");
                }
                catch (AuthClient.AuthClientException e)
                {
                    Console.WriteLine("refused: {0} ({1})", e.getError(), e.Message);
                }

                // Registered before login, so any session event reported from login onward reaches
                // the printer.
                session.addSessionListener(printer);
                session.login(token);
                Console.WriteLine("cid: " + session.getCid());
                session.getUserName(printer);
                Console.Write("session log upload:");
                session.uploadLogFile(printer);

                using (Conference conference = new Conference())
                {
                    // Added before the Server calls below, so the printer is among the listeners
                    // they report to; leaving the using block removes it again through
                    // releaseNative.
                    conference.addListener(printer);
                    Server.roomCreated();
                    Server.conferenceActive(false, "conf-42");
                    Server.joinAccepted("conf-42");
                    Server.participantClicked("bob", 1, 2, 1);
                    Server.keyNotice(5, 2);
                    // The same handle, 0x2a (42 in decimal), is added and then removed; each
                    // result comes back through ShareStatusCallback and prints the handle as 42.
                    conference.addShare(new IntPtr(0x2a), printer);
                    conference.removeShare(new IntPtr(0x2a), printer);
                    Server.leaving();
                    Server.conferenceEnded();
                }

                using (LogUploadClient uploader = new LogUploadClient())
                {
                    Console.Write("log upload client:");
                    // vc.log is a relative path, so it resolves against the working directory.
                    uploader.upload("vc.log", printer);
                }

                session.addMessageHandler(printer);
                // The body's top-level members are two strings, a bool, an int and an array of
                // ints, which is what Printer.onMessage counts by kind.
                Server.message("chat", "{\"from\":\"bob\",\"text\":\"hello\",\"urgent\":false,\"seq\":7,\"ids\":[1,2]}");

                // Logs out while the session is still alive; the session is disposed right after,
                // when the using block ends.
                session.logout();
            }
        }
    }
}
