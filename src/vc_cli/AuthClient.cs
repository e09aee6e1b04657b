using System;

namespace vc_cli
{
    public partial class AuthClient : IDisposable
    {

        /// <summary>
        /// Owned native client; releaseNative frees it on both the dispose and the finalize paths.
        /// </summary>
        internal unsafe vc.AuthClient* m_vcAuthClient;

        public unsafe AuthClient()
        {
            this.m_vcAuthClient = Module1.AuthClient_new();
        }

        /// <summary>
        /// Returns the token the server grants; a refusal throws AuthClientException with its
        /// AuthError.
        /// </summary>
        public unsafe AuthToken authenticate(string clientId, string clientSecret, string cid, string password)
        {
            util_cli.Logger.getInstance().debug("AuthClient::authenticate()", new Object[] { });
            vc.AuthToken* token = Module1.AuthToken_new();
            int error;
            fixed (char* clientIdPtr = clientId, clientSecretPtr = clientSecret, cidPtr = cid, passwordPtr = password)
            {
                error = Module1.AuthClient_authenticate(this.m_vcAuthClient, clientIdPtr, clientSecretPtr, cidPtr, passwordPtr, token);
            }
            if (error >= 0)
            {
                Module1.AuthToken_delete(token);
                throw new AuthClientException((AuthError) error, "Authentication failed: " + (AuthError) error);
            }
            return new AuthToken(token, clientId, clientSecret, cid, password);
        }

        public unsafe void releaseNative()
        {
            if (null != this.m_vcAuthClient)
            {
                Module1.AuthClient_delete(this.m_vcAuthClient);
                this.m_vcAuthClient = null;
            }
        }

        private void _Dispose()
        {
            this.releaseNative();
        }

	    public enum AuthError
        {
		    /// <summary>
		    /// No explicit values, so these run from 0 to 10 in declaration order. Inserting a new
		    /// member shifts every value after it.
		    /// </summary>
		    INVALID_CLIENT, ///< Client Authentication Failed
            INVALID_GRANT, ///< Authentication Code, User Name/Password, Refresh Token, and/or Received Assertion Is Invalid or Expired
            INVALID_REQUEST, ///< The Request Is Malformed
            INVALID_RESPONSE, ///< The Response Is Malformed
            INVALID_SCOPE, ///< Client Requested an Unknown or Invalid Scope
            NETWORK_ERROR, ///< Unable to Initiate Communication with the Authentication Server
            PROXY_AUTHENTICATION_FAILED, ///< Http Proxy Authentication Failed
            TIME_OUT, ///< Timeout Error
            UNAUTHORIZED_CLIENT, ///< Client Not Authorized to Perform Grant Request
            UNKNOWN_ERROR, ///< Unknown Client Error Encountered
            UNSUPPORTED_GRANT_TYPE, ///< Grant Type Not Supported	    
	    };

        public class AuthClientException : VCException
        {
            public AuthClientException(AuthError error, string detailMessage): base(detailMessage)
            {
                bool vcppSuccess = false;
                try
                {
                    this.error = error;
                    vcppSuccess = true;
                }
                finally
                {
                    if ( ! vcppSuccess )
                    {
                        base.Dispose(true);
                    }
                }
            }

            public AuthError getError()
            {
                return this.error;
            }

            private AuthError error;
        }

        /// <summary>
        /// Both branches call releaseNative, so it runs on the finalizer path as well as on
        /// explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this.releaseNative();
                return;
            }
            this.releaseNative();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
