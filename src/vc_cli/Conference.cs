using System;

namespace vc_cli
{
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

    public class Conference
    {
        public interface GetAttendeeListCallback
        {
        }

        public interface ShareStatusCallback
        {
            void onAddShare(bool succeeded, IntPtr windowHandle);
            void onRemoveShare(bool succeeded, IntPtr windowHandle);
        }
    }
}
