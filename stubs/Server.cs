// Stand-in for the conference and message server: the example and the tests call these to play
// the server, sending each event to every registered conference listener or message handler.
using System;
using System.Linq;

internal static unsafe class Server
{
    private static IntPtr[] conferenceListeners()
    {
        return vc.Conference.listeners.Values.SelectMany(listeners => listeners).ToArray();
    }

    internal static void conferenceActive(bool isPrivate, string confId)
    {
        fixed (char* confIdPtr = confId)
        {
            foreach (IntPtr listener in conferenceListeners())
            {
                Module1.VCConferenceListener_onConferenceActive((VCConferenceListener*) listener, isPrivate, confIdPtr);
            }
        }
    }

    internal static void conferenceEnded()
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onConferenceEnded((VCConferenceListener*) listener);
        }
    }

    internal static void inviteCancelled()
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onInviteCancelled((VCConferenceListener*) listener);
        }
    }

    internal static void inviteTrying()
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onInviteTrying((VCConferenceListener*) listener);
        }
    }

    internal static void inviting()
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onInviting((VCConferenceListener*) listener);
        }
    }

    internal static void joinAccepted(string confId)
    {
        fixed (char* confIdPtr = confId)
        {
            foreach (IntPtr listener in conferenceListeners())
            {
                Module1.VCConferenceListener_onJoinAccepted((VCConferenceListener*) listener, confIdPtr);
            }
        }
    }

    internal static void leaving()
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onLeaving((VCConferenceListener*) listener);
        }
    }

    internal static void roomCreated()
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onRoomCreated((VCConferenceListener*) listener);
        }
    }

    internal static void keyNotice(uint code, uint count)
    {
        foreach (IntPtr listener in conferenceListeners())
        {
            Module1.VCConferenceListener_onKeyNotice((VCConferenceListener*) listener, code, count);
        }
    }

    internal static void participantClicked(string cid, int mediaType, uint buttonId, uint count)
    {
        fixed (char* cidPtr = cid)
        {
            foreach (IntPtr listener in conferenceListeners())
            {
                Module1.VCConferenceListener_onParticipantClicked((VCConferenceListener*) listener, cidPtr, (vc.Conference.MediaType) mediaType, buttonId, count);
            }
        }
    }

    /// <summary>
    /// Each handler gets its own native body, which its message then owns.
    /// </summary>
    internal static void message(string protocol, string json)
    {
        fixed (char* protocolPtr = protocol, jsonPtr = json)
        {
            foreach (IntPtr handler in vc.Session.messageHandlers.ToArray())
            {
                Module1.LocalMessageHandler_onMessage((LocalMessageHandler*) handler, protocolPtr, Module1.JSONObject_new(jsonPtr));
            }
        }
    }
}
