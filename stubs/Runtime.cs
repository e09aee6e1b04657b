// Stand-in for the C++ runtime and Windows that the native half links against: operator new and
// delete, EncodePointer and DecodePointer, the window handle type and std::wstring's assign.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private static readonly long pointerCookie = new Random().Next(1, int.MaxValue);

    internal static unsafe void* @new(uint size)
    {
        return Marshal.AllocHGlobal((int) size).ToPointer();
    }

    internal static unsafe void delete(void* pointer)
    {
        Marshal.FreeHGlobal(new IntPtr(pointer));
    }

    /// <summary>
    /// XORs the pointer with this process's random cookie; DecodePointer undoes it.
    /// </summary>
    internal static unsafe void* EncodePointer(void* pointer)
    {
        return (void*) ((long) pointer ^ pointerCookie);
    }

    internal static unsafe void* DecodePointer(void* pointer)
    {
        return (void*) ((long) pointer ^ pointerCookie);
    }

    /// <summary>
    /// Assigns count characters and a terminating zero; more than 7 characters go to a heap buffer
    /// whose pointer takes the place of the inline one.
    /// </summary>
    internal static unsafe std.wstring* wstring_assign(std.wstring* self, char* ptr, uint count)
    {
        uint* capacity = (uint*) ((byte*) self + 20);
        char* buffer = *capacity > 7 ? *((char**) self) : (char*) self;
        if (count > 7 && count > *capacity)
        {
            if (*capacity > 7)
            {
                delete(buffer);
            }
            buffer = (char*) @new((count + 1) * 2);
            *((char**) self) = buffer;
            *capacity = count;
        }
        Buffer.MemoryCopy(ptr, buffer, count * 2, count * 2);
        buffer[count] = '\0';
        *((uint*) ((byte*) self + 16)) = count;
        return self;
    }
}

internal struct HWND__ { }

namespace std
{
    // std::wstring: an 8-character inline buffer or a heap pointer, the size at 16, the capacity
    // at 20.
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct wstring { }
}
