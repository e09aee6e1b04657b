// Stand-in for the SDK's authentication client and token (vc::AuthClient, vc::AuthToken): grants
// a new bearer token for any complete set of credentials, refuses an incomplete one.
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
    // The AuthError codes of the refusals.
    private const int INVALID_CLIENT = 0;
    private const int INVALID_GRANT = 1;

    internal static unsafe vc.AuthClient* AuthClient_new()
    {
        return (vc.AuthClient*) @new(1);
    }

    internal static unsafe void AuthClient_delete(vc.AuthClient* self)
    {
        delete(self);
    }

    /// <summary>
    /// Fills token and returns -1, or returns the AuthError code of the refusal.
    /// </summary>
    internal static unsafe int AuthClient_authenticate(vc.AuthClient* self, char* clientId, char* clientSecret, char* cid, char* password, vc.AuthToken* token)
    {
        if (new string(clientId) == "" || new string(clientSecret) == "")
        {
            return INVALID_CLIENT;
        }
        if (new string(cid) == "" || new string(password) == "")
        {
            return INVALID_GRANT;
        }
        token->accessToken = (char*) Marshal.StringToHGlobalUni(Guid.NewGuid().ToString());
        token->tokenType = (char*) Marshal.StringToHGlobalUni("Bearer");
        token->expiresIn = 3600;
        token->refreshToken = (char*) Marshal.StringToHGlobalUni(Guid.NewGuid().ToString());
        return -1;
    }

    internal static unsafe vc.AuthToken* AuthToken_new()
    {
        vc.AuthToken* self = (vc.AuthToken*) @new((uint) sizeof(vc.AuthToken));
        *self = new vc.AuthToken();
        return self;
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
