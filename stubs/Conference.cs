// Stand-in for the SDK's conference (vc::Conference): keeps each conference's native listeners,
// answers a share added or removed and tells the listeners.
using System;
using System.Collections.Generic;

namespace vc
{
    internal struct Conference
    {
        internal enum MediaType { }

        // The native listeners registered with each conference.
        internal static readonly Dictionary<IntPtr, List<IntPtr>> listeners = new Dictionary<IntPtr, List<IntPtr>>();
    }
}

internal partial class Module1
{
    internal static unsafe vc.Conference* Conference_new()
    {
        vc.Conference* self = (vc.Conference*) @new(1);
        vc.Conference.listeners.Add((IntPtr) self, new List<IntPtr>());
        return self;
    }

    internal static unsafe void Conference_delete(vc.Conference* self)
    {
        vc.Conference.listeners.Remove((IntPtr) self);
        delete(self);
    }

    internal static unsafe void Conference_addListener(vc.Conference* self, VCConferenceListener* listener)
    {
        vc.Conference.listeners[(IntPtr) self].Add((IntPtr) listener);
    }

    internal static unsafe void Conference_removeListener(vc.Conference* self, VCConferenceListener* listener)
    {
        vc.Conference.listeners[(IntPtr) self].Remove((IntPtr) listener);
    }

    internal static unsafe void Conference_addShare(vc.Conference* self, HWND__* windowHandle, ConferenceShareStatusCallback* callback)
    {
        ConferenceShareStatusCallback_onAddShare(callback, true, windowHandle);
        foreach (IntPtr listener in vc.Conference.listeners[(IntPtr) self].ToArray())
        {
            VCConferenceListener_onShare((VCConferenceListener*) listener, true);
        }
    }

    internal static unsafe void Conference_removeShare(vc.Conference* self, HWND__* windowHandle, ConferenceShareStatusCallback* callback)
    {
        ConferenceShareStatusCallback_onRemoveShare(callback, true, windowHandle);
        foreach (IntPtr listener in vc.Conference.listeners[(IntPtr) self].ToArray())
        {
            VCConferenceListener_onShare((VCConferenceListener*) listener, false);
        }
    }
}
