/*
 * Holds a native token handed in by its creator, together with the four credential strings that
 * produced it. releaseNative deletes the native token once and nulls the pointer, and both Dispose
 * paths end there. The getters read the access token, type, expiry and refresh token from the
 * native token on each call, nothing cached.
 */
using System;

namespace vc_cli
{
    public partial class AuthToken : IDisposable
    {
        /// <summary>
        /// Takes ownership of vcAuthToken; the strings are stored as given, and Session.login reads
        /// the cid through getCid.
        /// </summary>
        internal unsafe AuthToken(vc.AuthToken* vcAuthToken, string clientId, string clientSecret, string cid, string password)
        {
            this.vcAuthToken = vcAuthToken;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.cid = cid;
            this.password = password;
        }

        public unsafe void releaseNative()
        {
            // The null check makes a second release a no-op.
            if (null != this.vcAuthToken)
            {
                Module1.AuthToken_delete(this.vcAuthToken);
                this.vcAuthToken = null;
            }
        }

        internal string getClientId()
        {
            return this.clientId;
        }

        internal string getClientSecret()
        {
            return this.clientSecret;
        }

        internal string getCid()
        {
            return this.cid;
        }

        internal string getPassword()
        {
            return this.password;
        }

        internal unsafe vc.AuthToken* getVcAuthToken()
        {
            return this.vcAuthToken;
        }

        private void _Dispose()
        {
            this.releaseNative();
        }

        public unsafe string getAccessToken()
        {
            // Copies the native character string into a new managed string, so the native token
            // must not yet be released.
            return new string(Module1.AuthToken_getAccessToken(vcAuthToken));
        }

        public unsafe string getTokenType()
        {
            return new string(Module1.AuthToken_getTokenType(vcAuthToken));
        }

        /// <summary>
        /// Read from the native token on each call.
        /// </summary>
        public unsafe int getExpiresIn()
        {
            return Module1.AuthToken_getExpiresIn(vcAuthToken);
        }

        public unsafe string getRefreshToken()
        {
            return new string(Module1.AuthToken_getRefreshToken(vcAuthToken));
        }

        /// <summary>
        /// Both the disposing and the finalizing path end in releaseNative.
        /// </summary>
        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
            this.releaseNative();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private unsafe vc.AuthToken* vcAuthToken;
        private string clientId;
        private string clientSecret;
        private string cid;
        private string password;
    }
}
