/*
 * Exercises the conference, log upload and message wrappers by firing Server events or starting
 * uploads, then comparing what a Recorder captured, in order. Each test registers its Recorder
 * before triggering anything. The message tests go through the Session's handler list and build
 * JSON bodies from raw text to check the type counters.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace vc_cli.Tests
{
    public class ConferenceTests
    {
        [Fact]
        public void ServerEventsReachTheListenerWithTheirValues()
        {
            using (Conference conference = new Conference())
            {
                Recorder listener = new Recorder();
                conference.addListener(listener);
                // Each Server call must produce exactly one event, in call order. Booleans print
                // as True or False because they are concatenated into a string.
                Server.conferenceActive(true, "conf-1");
                Server.conferenceEnded();
                Server.inviteCancelled();
                Server.inviteTrying();
                Server.inviting();
                Server.joinAccepted("conf-2");
                Server.leaving();
                Server.roomCreated();
                Server.keyNotice(7, 3);
                Server.participantClicked("frank", 1, 2, 4);
                Assert.Equal(new[] { "onConferenceActive True conf-1", "onConferenceEnded", "onInviteCancelled", "onInviteTrying", "onInviting",
                    "onJoinAccepted conf-2", "onLeaving", "onRoomCreated", "onKeyNotice 7 3", "onParticipantClicked frank 1 2 4" }, listener.events);
            }
        }

        [Fact]
        public void ThrowingListenerGetsOnConferenceErrorAndRemovedListenerHearsNothing()
        {
            using (Conference conference = new Conference())
            {
                Recorder listener = new Recorder();
                // Every event throws here, so Record never appends it. Only onConferenceError
                // lands in events, because it skips act; it names the failing callback and carries
                // the exception message in brackets.
                listener.act = e => throw new InvalidOperationException("boom");
                conference.addListener(listener);
                Server.joinAccepted("conf-3");
                Assert.Equal(new[] { "onConferenceError INTERNAL_ERROR CONFERENCE_ERROR_UNKNOWN Error in onJoinAccepted() [boom]" }, listener.events);

                // After removal, a further event must leave the single error entry untouched.
                conference.removeListener(listener);
                Server.roomCreated();
                Assert.Single(listener.events);
            }
        }

        [Fact]
        public void ShareAnswersTheCallbackAndTellsTheListeners()
        {
            using (Conference conference = new Conference())
            {
                Recorder listener = new Recorder();
                Recorder callback = new Recorder();
                conference.addListener(listener);
                // The handle is printed as a decimal integer, so 0x1234 shows up as 4660 in the
                // callback's events.
                conference.addShare(new IntPtr(0x1234), callback);
                conference.removeShare(new IntPtr(0x1234), callback);
                // The callback hears the add and remove results, while the listener hears only
                // onShare: True for adding, False for removing.
                Assert.Equal(new[] { "onAddShare True 4660", "onRemoveShare True 4660" }, callback.events);
                Assert.Equal(new[] { "onShare True", "onShare False" }, listener.events);
            }
        }

        [Fact]
        public void LogUploadClientSendsChunksThenFinishesCancelsOrDropsEvents()
        {
            string file = Path.GetTempFileName();
            // 2500 zero bytes give two full 1024-byte chunks and a final 452-byte chunk, so
            // progress reads 1024, 2048, 2500 before onFinished.
            File.WriteAllBytes(file, new byte[2500]);
            using (LogUploadClient client = new LogUploadClient())
            {
                Recorder callback = new Recorder();
                client.upload(file, callback);
                Assert.Equal(new[] { "onProgress 1024 2500", "onProgress 2048 2500", "onProgress 2500 2500", "onFinished" }, callback.events);

                Recorder canceling = new Recorder();
                // act runs before each event is recorded, so the first progress event is still
                // kept. The cancel it triggers then ends the upload with onCanceled instead of
                // further chunks.
                canceling.act = e => client.cancel();
                client.upload(file, canceling);
                Assert.Equal(new[] { "onProgress 1024 2500", "onCanceled" }, canceling.events);

                // With a null callback the events go to the log, where onFinished appears as a
                // DEBUG line.
                string[] lines = LogTests.LinesLoggedBy(() => client.upload(file, null));
                Assert.Contains("DEBUG LogUploadClientCallback::onFinished()", lines);
            }
            File.Delete(file);
        }
    }

    public class MessageTests
    {
        [Fact]
        public void ServerMessageReachesTheHandlerWithItsJsonBody()
        {
            using (Session session = Session.getInstance())
            {
                Recorder handler = new Recorder();
                session.addMessageHandler(handler);
                Server.message("chat", "{\"text\":\"hello\",\"count\":2}");
                // The handler is removed before the second message, so exactly one message, the
                // first, must have been captured.
                session.removeMessageHandler(handler);
                Server.message("chat", "{}");

                Message message = handler.messages.Single();
                Assert.Equal("chat", message.getProtocol());
                // The body has one string key and one integer key, so each of these counters
                // reports 1.
                Assert.Equal(1, message.getBody().numString());
                Assert.Equal(1, message.getBody().numInt());
                message.getBody().Dispose();
            }
        }

        static unsafe JSONObject Parse(string json)
        {
            // Pinning the string gives JSONObject_new a stable char pointer for the duration of
            // the call.
            fixed (char* text = json)
            {
                return new JSONObject(Module1.JSONObject_new(text));
            }
        }

        [Fact]
        public void EachCounterCountsItsOwnKind()
        {
            // There is one key of each of the eleven kinds, so every counter must report exactly 1
            // and none may count another kind.
            using (JSONObject json = Parse("{\"o\":{},\"s\":\"x\",\"i\":1,\"d\":1.5,\"b\":true,\"n\":null,\"oa\":[{}],\"sa\":[\"a\"],\"ia\":[1],\"da\":[1.5],\"ba\":[false]}"))
            {
                Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { json.numObject(), json.numString(), json.numInt(), json.numDouble(), json.numBool(), json.numNull(),
                    json.numObjectArray(), json.numStringArray(), json.numIntArray(), json.numDoubleArray(), json.numBoolArray() });
            }
            using (JSONObject json = Parse("{\"b\":true,\"c\":false,\"d\":1.5}"))
            {
                // Both true and false count as booleans, giving 2, and 1.5 counts once as a
                // double.
                Assert.Equal(2, json.numBool());
                Assert.Equal(1, json.numDouble());
            }
        }
    }
}
