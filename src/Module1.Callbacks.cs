/*
 * Connects native listener and callback objects to managed targets. Every wrapper built by a
 * `_new` function is an 8-byte block from `@new`, and bytes 4 to 7 hold a holder: a GCHandle
 * stored as a 32-bit int that refers to the managed target. Construction runs `_new`, then the
 * holder's `_alloc`, which creates a handle with a null target, then, for the listener and
 * message-handler types, the holder's `_set`. Each event method reads the target through the
 * holder and forwards the native arguments as managed values. Teardown runs `deletingDestructor`,
 * then `_destruct`, then the holder's `_free`. Conference and session listener events catch
 * exceptions and report them back to the same target; the other callbacks forward without a catch.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
  /// <summary>
  /// Runs the destructor, which frees the holder's GCHandle, and then frees the block only when bit
  /// 0 of flags is set. For example, flags 1 gives destruct plus delete, while flags 0 or 2 gives
  /// destruct only. The same pointer is returned in both cases, including after delete.
  /// </summary>
  internal static unsafe void* ConferenceGetAttendeeListCallback_deletingDestructor(ConferenceGetAttendeeListCallback* self, uint flags)
  {
    ConferenceGetAttendeeListCallback_destruct(self);
    // Odd flags mean the caller also wants the memory released. Even flags leave the block for the
    // caller to reuse or release.
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  /// <summary>
  /// Same two-step teardown as the attendee-list callback. `ConferenceShareStatusCallback_destruct`
  /// frees the handle at offset 4 first, then bit 0 of flags decides whether the block itself goes.
  /// </summary>
  internal static unsafe void* ConferenceShareStatusCallback_deletingDestructor(ConferenceShareStatusCallback* self, uint flags)
  {
    ConferenceShareStatusCallback_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  /// <summary>
  /// Teardown for the conference listener. The managed listener is no longer referenced by the
  /// handle once `VCConferenceListener_destruct` has run, so no event may arrive after this call.
  /// </summary>
  internal static unsafe void* VCConferenceListener_deletingDestructor(VCConferenceListener* self, uint flags)
  {
    VCConferenceListener_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe ConferenceListenerHolder* ConferenceListenerHolder_set(ConferenceListenerHolder* self, vc_cli.ConferenceListener target)
  {
    // The first 4 bytes of the holder store a GCHandle as a 32-bit int.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    // Rebuilds the handle from the int that `_alloc` stored. Setting Target below changes the
    // object the existing handle refers to, so the stored int stays valid and no second handle is
    // created.
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    // Assigning Target replaces any earlier target. Calling `_set` twice keeps only the last
    // object, and passing null clears it.
    handle.Target = target;
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe GetAttendeeListCallbackHolder* GetAttendeeListCallbackHolder_set(GetAttendeeListCallbackHolder* self, vc_cli.Conference.GetAttendeeListCallback target)
  {
    // Same pattern as `ConferenceListenerHolder_set`, for the attendee-list callback.
    // `ConferenceGetAttendeeListCallback_new` only allocates the handle, so this call is what
    // gives it a target.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe ShareStatusCallbackHolder* ShareStatusCallbackHolder_set(ShareStatusCallbackHolder* self, vc_cli.Conference.ShareStatusCallback target)
  {
    // Fills the share-status handle. `ConferenceShareStatusCallback_onAddShare` and
    // `ConferenceShareStatusCallback_onRemoveShare` call the target without a null check, so this
    // must have run before either event arrives.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  internal static unsafe void VCConferenceListener_onConferenceActive(VCConferenceListener* self, [MarshalAs(UnmanagedType.U1)] bool isPrivate, char* confId)
  {
    // The debug entry carries no arguments, so isPrivate and confId are not written to the log
    // here.
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onConferenceActive()", arg);
    // The native UTF-16 string is copied into a managed string before the try. A failure here is
    // therefore outside the path that reports errors through onConferenceError.
    string confId_cli = new String(confId);
    try {
      // The target is read through the holder at byte offset 4, where `VCConferenceListener_new`
      // placed it. isPrivate arrives as a one-byte bool because of the U1 marshalling attribute.
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceActive(isPrivate, confId_cli);
    } catch (Exception error) {
      // Any exception from the managed handler is logged with its message only. The stack trace
      // and exception type are not kept.
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onConferenceActive() [{0}]", _messageArgs);
      // Wraps the failure as an INTERNAL_ERROR with detail CONFERENCE_ERROR_UNKNOWN, embedding the
      // original message. For example, a handler failing with "boom" yields "Error in
      // onConferenceActive() [boom]".
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onConferenceActive() [" + error.Message + "]");
      // The error goes back to the same listener that threw. If onConferenceError itself throws,
      // nothing here catches it, and the exception leaves this method.
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// Same log, forward, catch and report shape as `VCConferenceListener_onConferenceActive`, with
  /// no arguments to convert.
  /// </summary>
  internal static unsafe void VCConferenceListener_onConferenceEnded(VCConferenceListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onConferenceEnded()", arg);
    try {
      // Forwards the end-of-conference event to the listener held at offset 4.
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceEnded();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onConferenceEnded() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onConferenceEnded() [" + error.Message + "]");
      // Failures are reported through onConferenceError on the same listener, whose own exceptions
      // propagate out.
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// No-argument event. It follows the same catch-and-report pattern, so a throwing handler turns
  /// into an onConferenceError call rather than an exception leaving here.
  /// </summary>
  internal static unsafe void VCConferenceListener_onInviteCancelled(VCConferenceListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onInviteCancelled()", arg);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onInviteCancelled();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onInviteCancelled() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onInviteCancelled() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// No-argument event forwarded to the listener. Errors are wrapped with the method name in the
  /// message.
  /// </summary>
  internal static unsafe void VCConferenceListener_onInviteTrying(VCConferenceListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onInviteTrying()", arg);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onInviteTrying();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onInviteTrying() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onInviteTrying() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// No-argument event. The wrapped error text names onInviting so the log and the listener can
  /// tell which event failed.
  /// </summary>
  internal static unsafe void VCConferenceListener_onInviting(VCConferenceListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onInviting()", arg);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onInviting();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onInviting() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onInviting() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// Carries a conference id. As in `VCConferenceListener_onConferenceActive`, the string is copied
  /// before the try and is not logged.
  /// </summary>
  internal static unsafe void VCConferenceListener_onJoinAccepted(VCConferenceListener* self, char* confId)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onJoinAccepted()", arg);
    // Copies the native id so the managed listener gets its own string independent of the native
    // buffer.
    string confId_cli = new String(confId);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onJoinAccepted(confId_cli);
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onJoinAccepted() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onJoinAccepted() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// No-argument event forwarded to the listener, with the usual error wrapping.
  /// </summary>
  internal static unsafe void VCConferenceListener_onLeaving(VCConferenceListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onLeaving()", arg);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onLeaving();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onLeaving() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onLeaving() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// No-argument event forwarded to the listener, with the usual error wrapping.
  /// </summary>
  internal static unsafe void VCConferenceListener_onRoomCreated(VCConferenceListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCConferenceListener::onRoomCreated()", arg);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onRoomCreated();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onRoomCreated() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onRoomCreated() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// Unlike most listener events, this one logs its argument. The bool is boxed into the
  /// single-element array for the {0} placeholder.
  /// </summary>
  internal static unsafe void VCConferenceListener_onShare(VCConferenceListener* self, [MarshalAs(UnmanagedType.U1)] bool isAdding)
  {
    object[] arg = new object[1];
    arg[0] = isAdding;
    util_cli.Logger.getInstance().debug("VCConferenceListener::onShare({0})", arg);
    try {
      // isAdding is passed through unchanged, having been read as one byte by the U1 marshalling.
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onShare(isAdding);
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onShare() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onShare() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// Both unsigned values are boxed and logged in order as {0} and {1}, then forwarded unchanged.
  /// </summary>
  internal static unsafe void VCConferenceListener_onKeyNotice(VCConferenceListener* self, uint code, uint count)
  {
    object[] arg = new object[2];
    arg[0] = code;
    arg[1] = count;
    util_cli.Logger.getInstance().debug("VCConferenceListener::onKeyNotice({0}, {1})", arg);
    try {
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onKeyNotice(code, count);
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onKeyNotice() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onKeyNotice() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// The id is converted before logging because it is one of the logged arguments. The conversion
  /// therefore happens before the try as well.
  /// </summary>
  internal static unsafe void VCConferenceListener_onParticipantClicked(VCConferenceListener* self, char* cid, vc.Conference.MediaType media_type, uint buttonId, uint count)
  {
    string cid_cli = new String(cid);
    object[] arg = new object[4];
    arg[0] = cid_cli;
    // The media type is logged as its integer value, not as an enum name.
    arg[1] = (int) media_type;
    arg[2] = buttonId;
    arg[3] = count;
    util_cli.Logger.getInstance().debug("VCConferenceListener::onParticipantClicked({0}, {1}, {2}, {3})", arg);
    try {
      // The native enum and the uint button id are cast numerically to the managed enums. A number
      // with no named member still passes through as an unnamed enum value.
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onParticipantClicked(cid_cli, (vc_cli.MediaType) media_type, (vc_cli.ButtonId) buttonId, count);
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onParticipantClicked() [{0}]", _messageArgs);
      vc_cli.ConferenceException ex = new vc_cli.ConferenceException(vc_cli.ConferenceException.ConferenceError.INTERNAL_ERROR, vc_cli.ConferenceException.ConferenceDetailError.CONFERENCE_ERROR_UNKNOWN, "Error in onParticipantClicked() [" + error.Message + "]");
      ConferenceListenerHolder_get((ConferenceListenerHolder*) ((byte*) self + 4)).onConferenceError(ex);
    }
  }
  /// <summary>
  /// Share results carry no catch, so an exception from the managed callback leaves this method.
  /// The debug entry does not record succeeded or the handle.
  /// </summary>
  internal static unsafe void ConferenceShareStatusCallback_onAddShare(ConferenceShareStatusCallback* self, [MarshalAs(UnmanagedType.U1)] bool succeeded, HWND__* windowHandle)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("ConferenceShareStatusCallback::onAddShare()", arg);
    // The native window pointer is wrapped as an IntPtr carrying the same address. A null handle
    // becomes IntPtr.Zero.
    IntPtr windowHandle_cli = new IntPtr(windowHandle);
    // Called without a null check on the target. `ShareStatusCallbackHolder_set` must have run
    // before the native side reports a result.
    ShareStatusCallbackHolder_get((ShareStatusCallbackHolder*) ((byte*) self + 4)).onAddShare(succeeded, windowHandle_cli);
  }
  /// <summary>
  /// Mirror of `ConferenceShareStatusCallback_onAddShare` for removal, with the same lack of a
  /// catch and the same need for a target to have been set.
  /// </summary>
  internal static unsafe void ConferenceShareStatusCallback_onRemoveShare(ConferenceShareStatusCallback* self, [MarshalAs(UnmanagedType.U1)] bool succeeded, HWND__* windowHandle)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("ConferenceShareStatusCallback::onRemoveShare()", arg);
    IntPtr windowHandle_cli = new IntPtr(windowHandle);
    ShareStatusCallbackHolder_get((ShareStatusCallbackHolder*) ((byte*) self + 4)).onRemoveShare(succeeded, windowHandle_cli);
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe ConferenceListenerHolder* ConferenceListenerHolder_alloc(ConferenceListenerHolder* self)
  {
    // Allocates a normal GCHandle with no target, so the slot holds a valid handle before any
    // listener exists. ToIntPtr gives the value stored into the holder's 4-byte slot.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    // Returns the holder so a `_new` function can pass it straight into the matching `_set`.
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void ConferenceListenerHolder_free(ConferenceListenerHolder* self)
  {
    // Rebuilds the handle from the stored int so it can be released.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    // After Free the handle no longer keeps its target alive. The slot is then zeroed, so a later
    // read rebuilds a handle from 0 rather than from the freed value.
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.ConferenceListener ConferenceListenerHolder_get(ConferenceListenerHolder* self)
  {
    // Every `_get` in this class reads the holder the same way: it rebuilds the handle from the
    // int and casts Target.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    // Casting a null Target succeeds and yields null. Any caller that invokes a member right away
    // therefore needs a prior `_set`.
    return (vc_cli.ConferenceListener) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe GetAttendeeListCallbackHolder* GetAttendeeListCallbackHolder_alloc(GetAttendeeListCallbackHolder* self)
  {
    // Attendee-list handle allocation. Nothing in this class reads this holder, so only
    // `GetAttendeeListCallbackHolder_set` and `GetAttendeeListCallbackHolder_free` touch it here.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void GetAttendeeListCallbackHolder_free(GetAttendeeListCallbackHolder* self)
  {
    // Frees the attendee-list handle and zeroes the slot. This is reached from
    // `ConferenceGetAttendeeListCallback_destruct`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.Conference.GetAttendeeListCallback GetAttendeeListCallbackHolder_get(GetAttendeeListCallbackHolder* self)
  {
    // Returns the attendee-list target, or null if none was set.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.Conference.GetAttendeeListCallback) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe ShareStatusCallbackHolder* ShareStatusCallbackHolder_alloc(ShareStatusCallbackHolder* self)
  {
    // Share-status handle creation, called by `ConferenceShareStatusCallback_new`. The target
    // stays null until `ShareStatusCallbackHolder_set`.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void ShareStatusCallbackHolder_free(ShareStatusCallbackHolder* self)
  {
    // Share-status handle release, reached from `ConferenceShareStatusCallback_destruct`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.Conference.ShareStatusCallback ShareStatusCallbackHolder_get(ShareStatusCallbackHolder* self)
  {
    // Used by both share events. It returns null if no target was set.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.Conference.ShareStatusCallback) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe ContactChangedListenerHolder* ContactChangedListenerHolder_alloc(ContactChangedListenerHolder* self)
  {
    // Contact-change handle creation, used by `VCContactChangedListener_new` before it sets the
    // target.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void ContactChangedListenerHolder_free(ContactChangedListenerHolder* self)
  {
    // Contact-change handle release, reached from `VCContactChangedListener_destruct`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.ContactChangedListener ContactChangedListenerHolder_get(ContactChangedListenerHolder* self)
  {
    // Returns the contact-change listener stored by `ContactChangedListenerHolder_set`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.ContactChangedListener) handle.Target;
  }
  internal static string formatMessage(string format, params object[] arg)
  {
    // With no arguments the format string is returned untouched, so braces in it are never parsed.
    // For example, "a{b}" comes back as is, whereas String.Format would throw FormatException on
    // it.
    if (arg.Length < 1)
      {
      return format;
    }
    // With at least one argument, the placeholders are filled by String.Format. For example,
    // ("x={0}", 5) gives "x=5".
    return String.Format(format, arg);
  }
  internal static unsafe void LogUploadClientCallback_onCanceled(LogUploadClientCallback* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("LogUploadClientCallback::onCanceled()", arg);
    // The managed callback holder sits 4 bytes into the native object.
    LogUploadClientCallbackHolder* holder = (LogUploadClientCallbackHolder*) ((byte*) self + 4);
    // Unlike the session upload callbacks, this checks for a target first. An event arriving
    // before a target is set, or after it is cleared, is logged and then dropped.
    if (LogUploadClientCallbackHolder_target(holder) != null) {
      // `LogUploadClientCallbackHolder_target` and `LogUploadClientCallbackHolder_get` read the
      // slot identically. The first serves only as the null test.
      LogUploadClientCallbackHolder_get(holder).onCanceled();
    }
  }
  internal static unsafe void LogUploadClientCallback_onFinished(LogUploadClientCallback* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("LogUploadClientCallback::onFinished()", arg);
    // Same holder offset and null test as `LogUploadClientCallback_onCanceled`.
    LogUploadClientCallbackHolder* holder = (LogUploadClientCallbackHolder*) ((byte*) self + 4);
    if (LogUploadClientCallbackHolder_target(holder) != null) {
      LogUploadClientCallbackHolder_get(holder).onFinished();
    }
  }
  /// <summary>
  /// progress and total are forwarded unchanged and are not logged. Their meaning and range are
  /// left to the managed callback.
  /// </summary>
  internal static unsafe void LogUploadClientCallback_onProgress(LogUploadClientCallback* self, int progress, int total)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("LogUploadClientCallback::onProgress()", arg);
    LogUploadClientCallbackHolder* holder = (LogUploadClientCallbackHolder*) ((byte*) self + 4);
    if (LogUploadClientCallbackHolder_target(holder) != null) {
      LogUploadClientCallbackHolder_get(holder).onProgress(progress, total);
    }
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe LogUploadClientCallbackHolder* LogUploadClientCallbackHolder_alloc(LogUploadClientCallbackHolder* self)
  {
    // Log-upload handle creation. `LogUploadClientCallback_new` sets no target, so the null checks
    // in the event methods apply until `LogUploadClientCallbackHolder_set` runs.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void LogUploadClientCallbackHolder_free(LogUploadClientCallbackHolder* self)
  {
    // Releases the log-upload handle and zeroes the slot, reached from
    // `LogUploadClientCallback_destruct`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe LogUploadClientCallbackHolder* LogUploadClientCallbackHolder_set(LogUploadClientCallbackHolder* self, vc_cli.LogUploadClient.Callback target)
  {
    // Gives the log-upload callback its target. Until this runs, the three events are logged and
    // skipped.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.LogUploadClient.Callback LogUploadClientCallbackHolder_target(LogUploadClientCallbackHolder* self)
  {
    // Returns the current target or null. The log-upload events use this for their null test.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.LogUploadClient.Callback) handle.Target;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.LogUploadClient.Callback LogUploadClientCallbackHolder_get(LogUploadClientCallbackHolder* self)
  {
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.LogUploadClient.Callback) handle.Target;
  }
  internal static unsafe void* LogUploadClientCallback_deletingDestructor(LogUploadClientCallback* self, uint flags)
  {
    // The destructor frees the log-upload handle. Bit 0 of flags then decides whether the 8-byte
    // block is deleted.
    LogUploadClientCallback_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  internal static unsafe void QuestionnaireClientException_destruct(vc.QuestionnaireClient.QuestionnaireClientException* self)
  {
    // The exception pointer is passed as its base VCException at the same address, so teardown is
    // entirely the base's.
    VCException_destruct((vc.VCException*) self);
  }
  internal static unsafe vc.QuestionnaireClient.QuestionnaireError QuestionnaireClientException_getError(vc.QuestionnaireClient.QuestionnaireClientException* self)
  {
    // Reads the 32-bit int at byte 520 of the exception and casts it to the error enum without a
    // range check.
    return (vc.QuestionnaireClient.QuestionnaireError) (*((int*) ((byte*) self + 520)));
  }
  internal static unsafe void* SessionContactRequestCallback_deletingDestructor(SessionContactRequestCallback* self, uint flags)
  {
    // Session contact-request teardown: the handle is freed, then the block is deleted when flags
    // is odd.
    SessionContactRequestCallback_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  internal static unsafe void* SessionGetUserNameCallback_deletingDestructor(SessionGetUserNameCallback* self, uint flags)
  {
    // Session user-name teardown, following the same flags rule as the other deleting destructors.
    SessionGetUserNameCallback_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  internal static unsafe void* SessionUploadLogFileCallback_deletingDestructor(SessionUploadLogFileCallback* self, uint flags)
  {
    // Session upload-log teardown. No upload event may arrive afterwards, because the handle
    // behind the target is gone.
    SessionUploadLogFileCallback_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  internal static unsafe void* LocalMessageHandler_deletingDestructor(LocalMessageHandler* self, uint flags)
  {
    // Message-handler teardown. The handle is freed before any delete.
    LocalMessageHandler_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  internal static unsafe void* VCSessionListener_deletingDestructor(VCSessionListener* self, uint flags)
  {
    // Session listener teardown. The listener is no longer referenced from native memory
    // afterwards.
    VCSessionListener_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  internal static unsafe void* VCContactChangedListener_deletingDestructor(VCContactChangedListener* self, uint flags)
  {
    // Contact-change listener teardown, following the same flags rule.
    VCContactChangedListener_destruct(self);
    if (flags % 2 != 0) {
      delete(self);
    }
    return (void*) self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe SessionListenerHolder* SessionListenerHolder_set(SessionListenerHolder* self, vc_cli.SessionListener target)
  {
    // Gives the session listener its target. `VCSessionListener_new` calls this right after
    // `SessionListenerHolder_alloc`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe ContactRequestCallbackHolder* ContactRequestCallbackHolder_set(ContactRequestCallbackHolder* self, vc_cli.Session.ContactRequestCallback target)
  {
    // Fills the contact-request handle. `SessionContactRequestCallback_new` leaves it null until
    // then.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe GetUserNameCallbackHolder* GetUserNameCallbackHolder_set(GetUserNameCallbackHolder* self, vc_cli.Session.GetUserNameCallback target)
  {
    // Fills the user-name handle. `SessionGetUserNameCallback_onGetUserNameSuccess` relies on this
    // having run.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe MessageHandlerHolder* MessageHandlerHolder_set(MessageHandlerHolder* self, vc_cli.MessageHandler target)
  {
    // Message-handler slot; MessageHandlerHolder_target and MessageHandlerHolder_get below read it
    // the same way.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    // Rebuilds the handle from the stored int. The Target assignment then swaps the handler
    // without changing the stored value.
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.MessageHandler MessageHandlerHolder_target(MessageHandlerHolder* self)
  {
    // Returns null when no handler is set. `LocalMessageHandler_onMessage` uses this as its guard.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.MessageHandler) handle.Target;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.MessageHandler MessageHandlerHolder_get(MessageHandlerHolder* self)
  {
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.MessageHandler) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe ContactChangedListenerHolder* ContactChangedListenerHolder_set(ContactChangedListenerHolder* self, vc_cli.ContactChangedListener target)
  {
    // Gives the contact-change listener its target. `VCContactChangedListener_new` calls this
    // right after `ContactChangedListenerHolder_alloc`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  internal static unsafe void VCSessionListener_onAuthSuccess(VCSessionListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCSessionListener::onAuthSuccess()", arg);
    try {
      // Session events follow the conference pattern. Failures become SessionException with
      // INTERNAL_ERROR and detail CONTACT_ERROR_UNKNOWN and are delivered to onError on the same
      // listener.
      SessionListenerHolder_get((SessionListenerHolder*) ((byte*) self + 4)).onAuthSuccess();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onAuthSuccess() [{0}]", _messageArgs);
      vc_cli.SessionException ex = new vc_cli.SessionException(vc_cli.SessionException.SessionError.INTERNAL_ERROR, vc_cli.SessionException.SessionDetailError.CONTACT_ERROR_UNKNOWN, "Error in onAuthSuccess() [" + error.Message + "]");
      // If onError itself throws, the exception is not caught and leaves this method.
      SessionListenerHolder_get((SessionListenerHolder*) ((byte*) self + 4)).onError(ex);
    }
  }
  internal static unsafe void VCSessionListener_onLogin(VCSessionListener* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCSessionListener::onLogin()", arg);
    try {
      // Same catch-and-report handling as `VCSessionListener_onAuthSuccess`.
      SessionListenerHolder_get((SessionListenerHolder*) ((byte*) self + 4)).onLogin();
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onLogin() [{0}]", _messageArgs);
      vc_cli.SessionException ex = new vc_cli.SessionException(vc_cli.SessionException.SessionError.INTERNAL_ERROR, vc_cli.SessionException.SessionDetailError.CONTACT_ERROR_UNKNOWN, "Error in onLogin() [" + error.Message + "]");
      SessionListenerHolder_get((SessionListenerHolder*) ((byte*) self + 4)).onError(ex);
    }
  }
  internal static unsafe void VCSessionListener_onLogout(VCSessionListener* self, char* message)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("VCSessionListener::onLogout()", arg);
    // The logout text is copied before the try and is not logged.
    string message_cli = new String(message);
    try {
      SessionListenerHolder_get((SessionListenerHolder*) ((byte*) self + 4)).onLogout(message_cli);
    } catch (Exception error) {
      object[] _messageArgs = new object[] { error.Message };
      util_cli.Logger.getInstance().error("Error in onLogout() [{0}]", _messageArgs);
      vc_cli.SessionException ex = new vc_cli.SessionException(vc_cli.SessionException.SessionError.INTERNAL_ERROR, vc_cli.SessionException.SessionDetailError.CONTACT_ERROR_UNKNOWN, "Error in onLogout() [" + error.Message + "]");
      SessionListenerHolder_get((SessionListenerHolder*) ((byte*) self + 4)).onError(ex);
    }
  }
  internal static unsafe void SessionGetUserNameCallback_onGetUserNameSuccess(SessionGetUserNameCallback* self, char* userName)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("SessionGetUserNameCallback::onGetUserNameSuccess()", arg);
    string userName_cli = new String(userName);
    // No catch and no null check. A throwing or missing target surfaces as an exception out of
    // this method.
    GetUserNameCallbackHolder_get((GetUserNameCallbackHolder*) ((byte*) self + 4)).onGetUserNameSuccess(userName_cli);
  }
  internal static unsafe void SessionUploadLogFileCallback_onCanceled(SessionUploadLogFileCallback* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("SessionUploadLogFileCallback::onCanceled()", arg);
    // Unlike `LogUploadClientCallback_onCanceled`, there is no target check here, so
    // `UploadLogFileCallbackHolder_set` must have run before the native side reports.
    UploadLogFileCallbackHolder_get((UploadLogFileCallbackHolder*) ((byte*) self + 4)).onCanceled();
  }
  internal static unsafe void SessionUploadLogFileCallback_onFinished(SessionUploadLogFileCallback* self)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("SessionUploadLogFileCallback::onFinished()", arg);
    // Same requirement: a target must be set. Any exception from the callback propagates.
    UploadLogFileCallbackHolder_get((UploadLogFileCallbackHolder*) ((byte*) self + 4)).onFinished();
  }
  internal static unsafe void SessionUploadLogFileCallback_onProgress(SessionUploadLogFileCallback* self, int progress, int total)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("SessionUploadLogFileCallback::onProgress()", arg);
    // progress and total are forwarded as is. There is no null check and no catch.
    UploadLogFileCallbackHolder_get((UploadLogFileCallbackHolder*) ((byte*) self + 4)).onProgress(progress, total);
  }
  internal static unsafe std.wstring* wstring_assign(std.wstring* self, char* _Ptr)
  {
    char* end;
    uint length;
    // An empty string is detected from the first UTF-16 unit, giving length 0 without running the
    // scan.
    if (*((ushort*) _Ptr) == 0)
      {
      length = 0;
    }
    else
      {
      // Walks 2 bytes at a time until a zero unit is found. The loop body is empty because the
      // advance happens in the for header.
      for (end = _Ptr; *((short*) end) != 0; end = (char*) ((byte*) end + 2))
        {
      }
      // The byte distance is halved to count characters. For example, "abc" leaves end 6 bytes
      // past _Ptr, and 6 >> 1 gives 3.
      length = (uint) (((byte*) end - (byte*) _Ptr) >> 1);
    }
    // Hands the pointer and the counted length to the overload that takes an explicit length.
    return wstring_assign(self, _Ptr, length);
  }
  internal static unsafe uint wstring_size(std.wstring* self)
  {
    // Reads the 32-bit int at byte 16 of the string object and returns it as unsigned.
    return (uint) (*((int*) ((byte*) self + 16)));
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe SessionListenerHolder* SessionListenerHolder_alloc(SessionListenerHolder* self)
  {
    // The session listener handle starts with a null target; SessionListenerHolder_set sets the
    // target before events are dispatched.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void SessionListenerHolder_free(SessionListenerHolder* self)
  {
    // Releases the session listener handle and zeroes the slot, reached from
    // `VCSessionListener_destruct`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.SessionListener SessionListenerHolder_get(SessionListenerHolder* self)
  {
    // Returns the session listener. All three session events call members on it directly.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.SessionListener) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe ContactRequestCallbackHolder* ContactRequestCallbackHolder_alloc(ContactRequestCallbackHolder* self)
  {
    // Contact-request handle creation. The target stays null until
    // `ContactRequestCallbackHolder_set`.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void ContactRequestCallbackHolder_free(ContactRequestCallbackHolder* self)
  {
    // Releases the contact-request handle and zeroes the slot.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.Session.ContactRequestCallback ContactRequestCallbackHolder_get(ContactRequestCallbackHolder* self)
  {
    // Returns the contact-request target, or null if none was set.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.Session.ContactRequestCallback) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe GetUserNameCallbackHolder* GetUserNameCallbackHolder_alloc(GetUserNameCallbackHolder* self)
  {
    // User-name handle creation, called by `SessionGetUserNameCallback_new`.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void GetUserNameCallbackHolder_free(GetUserNameCallbackHolder* self)
  {
    // Releases the user-name handle and zeroes the slot.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.Session.GetUserNameCallback GetUserNameCallbackHolder_get(GetUserNameCallbackHolder* self)
  {
    // Returns the user-name target. `SessionGetUserNameCallback_onGetUserNameSuccess` calls it
    // without a null check.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.Session.GetUserNameCallback) handle.Target;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe MessageHandlerHolder* MessageHandlerHolder_alloc(MessageHandlerHolder* self)
  {
    // Message-handler handle creation. `LocalMessageHandler_new` then sets the target straight
    // away.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void MessageHandlerHolder_free(MessageHandlerHolder* self)
  {
    // Releases the message-handler handle, reached from `LocalMessageHandler_destruct`.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecuritySafeCritical()]
  internal static unsafe UploadLogFileCallbackHolder* UploadLogFileCallbackHolder_alloc(UploadLogFileCallbackHolder* self)
  {
    // Upload-log handle creation. The target stays null until `UploadLogFileCallbackHolder_set`.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *((int*) self) = handle.ToInt32();
    return self;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe void UploadLogFileCallbackHolder_free(UploadLogFileCallbackHolder* self)
  {
    // Releases the upload-log handle and zeroes the slot.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Free();
    *((int*) self) = 0;
  }
  [System.Diagnostics.DebuggerStepThrough()]
  [System.Security.SecurityCritical()]
  internal static unsafe UploadLogFileCallbackHolder* UploadLogFileCallbackHolder_set(UploadLogFileCallbackHolder* self, vc_cli.Session.UploadLogFileCallback target)
  {
    // Gives the upload-log callback its target. The three session upload events depend on this.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    handle.Target = target;
    return self;
  }
  [System.Security.SecuritySafeCritical()]
  internal static unsafe vc_cli.Session.UploadLogFileCallback UploadLogFileCallbackHolder_get(UploadLogFileCallbackHolder* self)
  {
    // Returns the upload-log target, or null if none was set.
    System.IntPtr handlePointer = new System.IntPtr(*((int*) self));
    GCHandle handle = GCHandle.FromIntPtr(handlePointer);
    return (vc_cli.Session.UploadLogFileCallback) handle.Target;
  }
  internal static unsafe void LocalMessageHandler_onMessage(LocalMessageHandler* self, char* protocol, vc.JSONObject* body)
  {
    object[] arg = new object[0];
    util_cli.Logger.getInstance().debug("LocalMessageHandler::onMessage()", arg);
    // The message owns the body from here on; disposing the JSONObject frees it.
    vc_cli.LocalMessage message = new vc_cli.LocalMessage();
    // The protocol name is copied into a managed string.
    message.SetProtocol(new String(protocol));
    // The native body pointer is wrapped in a managed JSONObject and attached to the message.
    message.SetBody(new vc_cli.JSONObject(body));
    // The message is built even when no handler is set. In that case it is simply not delivered.
    if (MessageHandlerHolder_target((MessageHandlerHolder*) ((byte*) self + 4)) != null) {
      MessageHandlerHolder_get((MessageHandlerHolder*) ((byte*) self + 4)).onMessage(message);
    }
  }
  internal static unsafe VCConferenceListener* VCConferenceListener_new(vc_cli.ConferenceListener target)
  {
    // Allocates the 8-byte native block. Only bytes 4 to 7, the holder, are written here.
    VCConferenceListener* self = (VCConferenceListener*) @new(8);
    // Chains the calls in order: `ConferenceListenerHolder_alloc` must create the handle before
    // `ConferenceListenerHolder_set` can assign the target, and `_alloc` returns the holder
    // pointer that `_set` receives.
    ConferenceListenerHolder_set(ConferenceListenerHolder_alloc((ConferenceListenerHolder*) ((byte*) self + 4)), target);
    return self;
  }
  internal static unsafe ConferenceGetAttendeeListCallback* ConferenceGetAttendeeListCallback_new()
  {
    // Attendee-list callbacks are created without a target. The handle holds null until
    // `GetAttendeeListCallbackHolder_set`.
    ConferenceGetAttendeeListCallback* self = (ConferenceGetAttendeeListCallback*) @new(8);
    GetAttendeeListCallbackHolder_alloc((GetAttendeeListCallbackHolder*) ((byte*) self + 4));
    return self;
  }
  internal static unsafe ConferenceShareStatusCallback* ConferenceShareStatusCallback_new()
  {
    // Share-status callbacks are created without a target. `ShareStatusCallbackHolder_set` must
    // follow before any share event arrives.
    ConferenceShareStatusCallback* self = (ConferenceShareStatusCallback*) @new(8);
    ShareStatusCallbackHolder_alloc((ShareStatusCallbackHolder*) ((byte*) self + 4));
    return self;
  }
  internal static unsafe VCContactChangedListener* VCContactChangedListener_new(vc_cli.ContactChangedListener target)
  {
    // Contact-change listeners get their target at construction, in the same alloc-then-set order
    // as the conference listener.
    VCContactChangedListener* self = (VCContactChangedListener*) @new(8);
    ContactChangedListenerHolder_set(ContactChangedListenerHolder_alloc((ContactChangedListenerHolder*) ((byte*) self + 4)), target);
    return self;
  }
  internal static unsafe LogUploadClientCallback* LogUploadClientCallback_new()
  {
    // Log-upload callbacks start without a target. Their events tolerate this through the null
    // checks.
    LogUploadClientCallback* self = (LogUploadClientCallback*) @new(8);
    LogUploadClientCallbackHolder_alloc((LogUploadClientCallbackHolder*) ((byte*) self + 4));
    return self;
  }
  internal static unsafe VCSessionListener* VCSessionListener_new(vc_cli.SessionListener target)
  {
    // Session listeners get their target at construction, so session events can reach it
    // immediately.
    VCSessionListener* self = (VCSessionListener*) @new(8);
    SessionListenerHolder_set(SessionListenerHolder_alloc((SessionListenerHolder*) ((byte*) self + 4)), target);
    return self;
  }
  internal static unsafe SessionContactRequestCallback* SessionContactRequestCallback_new()
  {
    // Contact-request callbacks start with a null target.
    SessionContactRequestCallback* self = (SessionContactRequestCallback*) @new(8);
    ContactRequestCallbackHolder_alloc((ContactRequestCallbackHolder*) ((byte*) self + 4));
    return self;
  }
  internal static unsafe SessionGetUserNameCallback* SessionGetUserNameCallback_new()
  {
    // User-name callbacks start with a null target. `GetUserNameCallbackHolder_set` is needed
    // before the success event arrives.
    SessionGetUserNameCallback* self = (SessionGetUserNameCallback*) @new(8);
    GetUserNameCallbackHolder_alloc((GetUserNameCallbackHolder*) ((byte*) self + 4));
    return self;
  }
  internal static unsafe LocalMessageHandler* LocalMessageHandler_new(vc_cli.MessageHandler target)
  {
    // Message handlers get their target at construction. The null guard in
    // `LocalMessageHandler_onMessage` still covers a later clearing.
    LocalMessageHandler* self = (LocalMessageHandler*) @new(8);
    MessageHandlerHolder_set(MessageHandlerHolder_alloc((MessageHandlerHolder*) ((byte*) self + 4)), target);
    return self;
  }
  internal static unsafe SessionUploadLogFileCallback* SessionUploadLogFileCallback_new()
  {
    // Upload-log callbacks start with a null target. Their events have no guard.
    SessionUploadLogFileCallback* self = (SessionUploadLogFileCallback*) @new(8);
    UploadLogFileCallbackHolder_alloc((UploadLogFileCallbackHolder*) ((byte*) self + 4));
    return self;
  }
  internal static unsafe void ConferenceGetAttendeeListCallback_destruct(ConferenceGetAttendeeListCallback* self)
  {
    // Frees only the handle. The 8-byte block is released by the deleting destructor when flags
    // asks for it.
    GetAttendeeListCallbackHolder_free((GetAttendeeListCallbackHolder*) ((byte*) self + 4));
  }
  internal static unsafe void ConferenceShareStatusCallback_destruct(ConferenceShareStatusCallback* self)
  {
    // Frees only the share-status handle, not the block itself.
    ShareStatusCallbackHolder_free((ShareStatusCallbackHolder*) ((byte*) self + 4));
  }
  internal static unsafe void VCConferenceListener_destruct(VCConferenceListener* self)
  {
    // Frees only the conference listener handle, not the block itself.
    ConferenceListenerHolder_free((ConferenceListenerHolder*) ((byte*) self + 4));
  }
  internal static unsafe void LogUploadClientCallback_destruct(LogUploadClientCallback* self)
  {
    // Frees only the log-upload handle. Events after this point would read a zeroed slot.
    LogUploadClientCallbackHolder_free((LogUploadClientCallbackHolder*) ((byte*) self + 4));
  }
  internal static unsafe void SessionContactRequestCallback_destruct(SessionContactRequestCallback* self)
  {
    // Frees only the contact-request handle, not the block itself.
    ContactRequestCallbackHolder_free((ContactRequestCallbackHolder*) ((byte*) self + 4));
  }
  internal static unsafe void SessionGetUserNameCallback_destruct(SessionGetUserNameCallback* self)
  {
    // Frees only the user-name handle, not the block itself.
    GetUserNameCallbackHolder_free((GetUserNameCallbackHolder*) ((byte*) self + 4));
  }
  internal static unsafe void SessionUploadLogFileCallback_destruct(SessionUploadLogFileCallback* self)
  {
    // Frees only the upload-log handle, not the block itself.
    UploadLogFileCallbackHolder_free((UploadLogFileCallbackHolder*) ((byte*) self + 4));
  }
  internal static unsafe void LocalMessageHandler_destruct(LocalMessageHandler* self)
  {
    // Frees only the message-handler handle, not the block itself.
    MessageHandlerHolder_free((MessageHandlerHolder*) ((byte*) self + 4));
  }
  internal static unsafe void VCSessionListener_destruct(VCSessionListener* self)
  {
    // Frees only the session listener handle, not the block itself.
    SessionListenerHolder_free((SessionListenerHolder*) ((byte*) self + 4));
  }
  internal static unsafe void VCContactChangedListener_destruct(VCContactChangedListener* self)
  {
    // Frees only the contact-change listener handle, not the block itself.
    ContactChangedListenerHolder_free((ContactChangedListenerHolder*) ((byte*) self + 4));
  }
}

// The wrapper's native listener and callback classes: a slot at 0 and, 4 bytes in, the holder
// of the managed target.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct VCConferenceListener { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ConferenceGetAttendeeListCallback { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ConferenceShareStatusCallback { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct VCContactChangedListener { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LogUploadClientCallback { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct VCSessionListener { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SessionContactRequestCallback { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SessionGetUserNameCallback { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LocalMessageHandler { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SessionUploadLogFileCallback { }

// Holders: a GCHandle to the managed target, stored as an int.
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ConferenceListenerHolder { }
/// <summary>
/// Size 4 matches the single int the holder methods read and write through `*((int*) self)`.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct GetAttendeeListCallbackHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ShareStatusCallbackHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ContactChangedListenerHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct LogUploadClientCallbackHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SessionListenerHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ContactRequestCallbackHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct GetUserNameCallbackHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct MessageHandlerHolder { }
/// <summary>
/// As with the other holders, a zero value means the handle has been freed by the matching `_free`.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct UploadLogFileCallbackHolder { }
