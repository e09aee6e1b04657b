// Stand-in for the SDK's authentication client and token (vc::AuthClient, vc::AuthToken): the
// token holds the values its getters read.
using System;
using System.Runtime.InteropServices;

namespace vc
{
    internal struct AuthClient { }

    internal unsafe struct AuthToken
    {
        internal char* accessToken;
        internal char* tokenType;
        internal int expiresIn;
        internal char* refreshToken;
    }
}

internal partial class Module1
{
    internal static unsafe void AuthClient_delete(vc.AuthClient* self)
    {
        delete(self);
    }

    internal static unsafe void AuthToken_delete(vc.AuthToken* self)
    {
        Marshal.FreeHGlobal((IntPtr) self->accessToken);
        Marshal.FreeHGlobal((IntPtr) self->tokenType);
        Marshal.FreeHGlobal((IntPtr) self->refreshToken);
        delete(self);
    }

    internal static unsafe char* AuthToken_getAccessToken(vc.AuthToken* self)
    {
        return self->accessToken;
    }

    internal static unsafe char* AuthToken_getTokenType(vc.AuthToken* self)
    {
        return self->tokenType;
    }

    internal static unsafe int AuthToken_getExpiresIn(vc.AuthToken* self)
    {
        return self->expiresIn;
    }

    internal static unsafe char* AuthToken_getRefreshToken(vc.AuthToken* self)
    {
        return self->refreshToken;
    }
}
