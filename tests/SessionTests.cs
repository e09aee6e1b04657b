/*
 * Drives the session and authentication wrappers end to end: authenticating a cid, logging in and
 * out, and reporting listener failures. It also covers releasing the native instance, logging
 * uncaught exceptions, answering the user-name request and uploading the log file in chunks.
 * Session.getInstance supplies the session, which each test wraps in using, except the release
 * test, which calls releaseNative itself. A Recorder registered as listener or callback captures
 * the events for comparison.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace vc_cli.Tests
{
    public class SessionTests
    {
        static AuthToken Authenticate(string cid)
        {
            using (AuthClient client = new AuthClient())
            {
                // The token is returned after its client is disposed, and the tests expect it to
                // stay usable for login.
                return client.authenticate("client", "secret", cid, "password");
            }
        }

        [Fact]
        public void LoginAndLogoutReachTheListenerAndSetTheCid()
        {
            using (Session session = Session.getInstance())
            {
                Recorder listener = new Recorder();
                session.addSessionListener(listener);
                session.login(Authenticate("alice"));
                Assert.Equal("alice", session.getCid());
                session.logout();
                // Logout reports the cid it ended and then clears it to the empty string.
                Assert.Equal(new[] { "onAuthSuccess", "onLogin", "onLogout Logged out: alice" }, listener.events);
                Assert.Equal("", session.getCid());
            }
        }

        [Fact]
        public void ThrowingListenerGetsOnErrorAndRemovedListenerHearsNothing()
        {
            using (Session session = Session.getInstance())
            {
                Recorder listener = new Recorder();
                // Only onLogin throws, so onAuthSuccess is recorded. onLogin is replaced by an
                // onError entry naming the failed callback and the exception message.
                listener.act = e => { if (e == "onLogin") throw new InvalidOperationException("boom"); };
                session.addSessionListener(listener);
                session.login(Authenticate("bob"));
                Assert.Equal(new[] { "onAuthSuccess", "onError INTERNAL_ERROR CONTACT_ERROR_UNKNOWN Error in onLogin() [boom]" }, listener.events);

                session.removeSessionListener(listener);
                session.logout();
                // The removed listener hears nothing from logout, leaving only the two earlier
                // entries.
                Assert.Equal(2, listener.events.Count);
            }
        }

        [Fact]
        public void ReleaseNativeRemovesEveryListenerAndHandlerAndTheInstance()
        {
            Session session = Session.getInstance();
            Recorder listener = new Recorder();
            session.addSessionListener(listener);
            session.addContactChangedListener(new Recorder());
            session.addMessageHandler(new Recorder());
            // releaseNative must clear all three static lists, whichever kind of listener or
            // handler was added.
            session.releaseNative();
            Assert.Empty(vc.Session.sessionListeners);
            Assert.Empty(vc.Session.contactChangedListeners);
            Assert.Empty(vc.Session.messageHandlers);

            using (Session next = Session.getInstance())
            {
                // A fresh instance replaces the released one, and the old listener must receive
                // nothing from the new login.
                Assert.NotSame(session, next);
                next.login(Authenticate("carol"));
                Assert.Empty(listener.events);
            }
        }

        [Fact]
        public void UncaughtExceptionsBecomeErrorLines()
        {
            using (Session session = Session.getInstance())
            {
                string[] lines = LogTests.LinesLoggedBy(() =>
                {
                    // OnThreadException raises the ThreadException event directly. The exception
                    // was never thrown, so its ToString is only the type and message, matching the
                    // expected line.
                    Application.OnThreadException(new InvalidOperationException("thread failure"));
                    // The domain handler is read from AppDomain's private event field and invoked
                    // directly, because a real unhandled exception would end the test process.
                    // Single requires that Session registered exactly one handler.
                    UnhandledExceptionEventHandler handlers = (UnhandledExceptionEventHandler) typeof(AppDomain)
                        .GetField("UnhandledException", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                    handlers.GetInvocationList().Single(h => h.Method.DeclaringType == typeof(Session))
                        .DynamicInvoke(AppDomain.CurrentDomain, new UnhandledExceptionEventArgs(new InvalidOperationException("domain failure"), false));
                });
                Assert.Contains("ERROR OnThreadException: System.InvalidOperationException: thread failure", lines);
                Assert.Contains("ERROR OnCurrentDomainUnhandledException: System.InvalidOperationException: domain failure", lines);
            }
        }

        [Fact]
        public void GetUserNameAnswersWithTheLoggedInCid()
        {
            using (Session session = Session.getInstance())
            {
                Recorder callback = new Recorder();
                session.login(Authenticate("dave"));
                session.getUserName(callback);
                Assert.Equal(new[] { "onGetUserNameSuccess dave" }, callback.events);
            }
        }

        [Fact]
        public void UploadLogFileSendsChunksThenFinishesOrCancels()
        {
            using (Session session = Session.getInstance())
            {
                // Forty filler lines make the log longer than one 1024-byte chunk, so at least two
                // progress events arrive.
                for (int i = 0; i < 40; i++)
                {
                    util_cli.Logger.getInstance().debug("filler line {0} for the upload", new object[] { i });
                }
                Recorder callback = new Recorder();
                session.uploadLogFile(callback);
                // Every event but the last is progress. The total is read from the third field of
                // the first one.
                string[] progress = callback.events.Take(callback.events.Count - 1).ToArray();
                int total = int.Parse(progress[0].Split(' ')[2]);
                Assert.True(total > 1024);
                // Progress n must read min(n * 1024, total); a 3000-byte log, for instance, gives
                // 1024, 2048 and 3000.
                Assert.Equal(Enumerable.Range(1, progress.Length).Select(n => "onProgress " + Math.Min(n * 1024, total) + " " + total), progress);
                Assert.Equal("onFinished", callback.events.Last());

                Recorder canceling = new Recorder();
                // Cancelling from the first event keeps that event and then yields onCanceled,
                // giving exactly two entries.
                canceling.act = e => session.cancelUploadingLogFile();
                session.uploadLogFile(canceling);
                Assert.Equal(2, canceling.events.Count);
                Assert.Equal("onCanceled", canceling.events[1]);
            }
        }
    }

    public class AuthTests
    {
        [Fact]
        public void AuthenticateGrantsABearerToken()
        {
            using (AuthClient client = new AuthClient())
            using (AuthToken token = client.authenticate("client", "secret", "erin", "password"))
            {
                Assert.Equal("Bearer", token.getTokenType());
                Assert.Equal(3600, token.getExpiresIn());
                Assert.NotEqual("", token.getAccessToken());
                // The grant is a Bearer token that expires in 3600, with distinct access and
                // refresh strings and the requested cid.
                Assert.NotEqual(token.getAccessToken(), token.getRefreshToken());
                Assert.Equal("erin", token.getCid());
            }
        }

        [Fact]
        public void RefusalThrowsWithItsAuthError()
        {
            using (AuthClient client = new AuthClient())
            {
                // An empty password is refused as INVALID_GRANT, while an empty client id is
                // refused as INVALID_CLIENT.
                AuthClient.AuthClientException grant = Assert.Throws<AuthClient.AuthClientException>(() => client.authenticate("client", "secret", "erin", ""));
                Assert.Equal(AuthClient.AuthError.INVALID_GRANT, grant.getError());
                AuthClient.AuthClientException refused = Assert.Throws<AuthClient.AuthClientException>(() => client.authenticate("", "secret", "erin", "password"));
                Assert.Equal(AuthClient.AuthError.INVALID_CLIENT, refused.getError());
            }
        }
    }
}
