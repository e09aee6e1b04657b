/*
 * Keeps two growable native arrays of function pointers, one in the _m fields and one in the
 * _app_domain fields. Each array is held as an encoded begin pointer, an encoded end pointer and a
 * capacity. An _initatexit method allocates a 32-entry block for its list the first time it finds
 * begin null. After that, each _atexit_helper call appends one function: it decodes the pointers,
 * grows the block when it is full and stores the pointers encoded again. Appends to either list
 * run under one shared lock. ResolveMethodPointer turns a method token into a callable function
 * pointer through this module's handle.
 */
using System.Runtime.InteropServices;

internal partial class Module1 {
    // Encoded begin and end of each exit list and its capacity in 4-byte units; a begin of null
    // means the list is not allocated yet. Entries are typed void*, since Mono cannot load a
    // pointer to a function pointer type.
    internal static unsafe void** __onexitbegin_m;
    internal static unsafe void** __onexitend_m;
    internal static System.UInt32 __exit_list_size_m;
    /// <summary>
    /// Same layout as the three fields above, for a second, independent list.
    /// </summary>
    internal static unsafe void** __onexitbegin_app_domain;
    internal static unsafe void** __onexitend_app_domain;
    internal static System.UInt32 __exit_list_size_app_domain;

    /// <summary>
    /// Single lock object for both lists; AcquireExitLock and ReleaseExitLock wrap Monitor on it
    /// and must be called in pairs.
    /// </summary>
    private static readonly object exitLock = new object();

    /// <summary>
    /// Returns true once Monitor.Enter has taken the lock, so a caller's if branch on it is always
    /// entered.
    /// </summary>
    internal static bool AcquireExitLock() {
        System.Threading.Monitor.Enter(exitLock);
        return true;
    }

    internal static void ReleaseExitLock() {
        System.Threading.Monitor.Exit(exitLock);
    }

    /// <summary>
    /// Tests the stored value as it is, without decoding it, so only a begin that was never set
    /// counts as not initialized.
    /// </summary>
    internal static unsafe bool ShouldInitializeExitList(void** __onexitbegin) {
        return __onexitbegin == null;
    }

    /// <summary>
    /// Appends func to the list whose size, end and begin fields are passed by address, so one body
    /// serves both lists. Returns 0 once func is stored. Returns -1 for a null func, or when every
    /// allocation attempt throws OutOfMemoryException; in that case the stored pointers and size
    /// stay unchanged.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe System.Int32 _atexit_helper(delegate*<void> func, System.UInt32* __pexit_list_size, void*** __ponexitend_e, void*** __ponexitbegin_e) {
        if (func == null)
        {
            return -1;
        }
        delegate*<void> registered = null;
        if (AcquireExitLock())
        {
            try
            {
                try
                {
                    void** begin = (void**)DecodePointer(*__ponexitbegin_e);
                    void** end = (void**)DecodePointer(*__ponexitend_e);
                    // Bytes in use; shifted right by 2 below to compare entries with the capacity.
                    System.Int32 usedBytes = (System.Int32)((System.Byte*)end - (System.Byte*)begin);
                    // The list is full when used entries exceed capacity minus one. With capacity
                    // 32 and 32 entries used (128 bytes), 31 < 32 and the block grows; at 31 used
                    // it does not, and func fills the last free slot.
                    if (*__pexit_list_size - 1 < (System.UInt32)usedBytes >> 2)
                    {
                        try
                        {
                            System.UInt32 currentBytes = *__pexit_list_size * 4;
                            System.UInt32 growBytes;
                            // Grows by the current byte size, capped at 2048 bytes: 128 bytes
                            // becomes 256, while 4096 bytes becomes 6144.
                            if (currentBytes < 2048u)
                            {
                                growBytes = currentBytes;
                            }
                            else
                            {
                                growBytes = 2048u;
                            }
                            // The block may move, so end is rebuilt from the saved byte offset
                            // instead of being kept.
                            System.IntPtr grown = Marshal.ReAllocHGlobal(new System.IntPtr(begin), new System.IntPtr((System.Int32)(currentBytes + growBytes)));
                            end = (void**)((System.Byte*)grown.ToPointer() + usedBytes);
                            begin = (void**)grown.ToPointer();
                            System.UInt32 count = *__pexit_list_size;
                            System.UInt32 increment;
                            // Capacity grows by the matching number of entries: 32 rises by 32 to
                            // 64 entries (256 bytes), and from 512 entries on it rises by 512,
                            // which is 2048 bytes.
                            if (512u < count)
                            {
                                increment = 512u;
                            }
                            else
                            {
                                increment = count;
                            }
                            *__pexit_list_size = count + increment;
                        }
                        catch (System.OutOfMemoryException)
                        {
                            // Fallback when the larger block cannot be allocated: asks for just
                            // two more entries (8 bytes). If this also throws, the outer catch
                            // leaves registered null and the call returns -1.
                            System.IntPtr grown = Marshal.ReAllocHGlobal(new System.IntPtr(begin), new System.IntPtr((System.Int32)(*__pexit_list_size * 4 + 8)));
                            end = (void**)((System.Byte*)grown.ToPointer() + ((System.Byte*)end - (System.Byte*)begin));
                            begin = (void**)grown.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 2;
                        }
                    }
                    *end = func;
                    end = end + 1;
                    // Success is marked only after the slot is written, so a swallowed exception
                    // earlier yields -1.
                    registered = func;
                    *__ponexitbegin_e = (void**)EncodePointer(begin);
                    *__ponexitend_e = (void**)EncodePointer(end);
                }
                catch (System.OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The lock is released even when an exception other than OutOfMemoryException
                // escapes.
                ReleaseExitLock();
            }
            if (registered != null)
            {
                return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Allocates 128 bytes, 32 four-byte entries, for the _m list only on first use. Begin and end
    /// both start at the encoded block address, which means an empty list. Returns 1 when it
    /// allocated and 0 when the list already existed.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.Int32 _initatexit_m() {
        System.Int32 result = 0;
        if (ShouldInitializeExitList(__onexitbegin_m))
        {
            System.IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (void**)EncodePointer(block.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same set-up for the app-domain list, but it returns 1 whether or not it allocated.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe System.Int32 _initatexit_app_domain() {
        if (ShouldInitializeExitList(__onexitbegin_app_domain))
        {
            System.IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (void**)EncodePointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Finds this assembly's module through the ThisModule marker type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The argument is used as a number, not dereferenced. Its value, cast to Int32, is resolved as
    /// a metadata token in this module to a method, and that method's native entry point is
    /// returned.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        System.RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((System.Int32)methodToken);
        System.IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}

namespace CrtImplementationDetails {
    // Anchors this module, so GetThisModuleHandle can find it.
    internal class ThisModule {
    }
}
