/*
 * Checks the exit-list helpers: one-time initialization, growth of the encoded function-pointer
 * list past 32 entries with order kept, and resolution of a method token into a callable pointer.
 */
using System;
using System.Reflection;
using Xunit;

namespace vc_cli.Tests
{
    public unsafe class ExitListTests
    {
        [Fact]
        public void ListAllocatesOnceAndKeepsFunctionsInOrderPast32()
        {
            Assert.Equal(1, Module1._initatexit_m());
            Assert.Equal(0, Module1._initatexit_m());
            fixed (uint* size = &Module1.__exit_list_size_m)
            fixed (void*** end = &Module1.__onexitend_m, begin = &Module1.__onexitbegin_m)
            {
                // A null function is refused with -1. The integers 1 to 40 are cast to pointers
                // only as distinct markers and are never called.
                Assert.Equal(-1, Module1._atexit_helper(null, size, end, begin));
                for (int i = 1; i <= 40; i++)
                {
                    Assert.Equal(0, Module1._atexit_helper((delegate*<void>) i, size, end, begin));
                }
                Assert.True(*size > 32);
                // begin and end are stored encoded, so they are decoded before their distance (40
                // entries) and contents are read.
                void** first = (void**) Module1.DecodePointer(*begin);
                Assert.Equal(40, (void**) Module1.DecodePointer(*end) - first);
                for (int i = 0; i < 40; i++)
                {
                    Assert.Equal((IntPtr) (i + 1), (IntPtr) first[i]);
                }
            }
        }

        [Fact]
        public void ResolveMethodPointerGivesACallablePointer()
        {
            MethodInfo method = typeof(Module1).GetMethod("Logger_getNativeInstance", BindingFlags.NonPublic | BindingFlags.Static);
            // The method's metadata token is passed in the pointer's place, and the resolved
            // pointer must call that same method.
            delegate*<void*> resolved = Module1.ResolveMethodPointer((delegate*<void*>) method.MetadataToken);
            Assert.True(resolved() == Module1.Logger_getNativeInstance());
        }
    }
}
