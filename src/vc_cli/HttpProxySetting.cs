/*
 * Describes an HTTP proxy as fixed values: host, port, an on/off flag, and optional credentials
 * with their own flag. Nothing can change the values after construction. It owns no native
 * resources, so Dispose only suppresses finalization. The nested exception writes its message to
 * the shared logger when it is constructed.
 */
using System;

namespace vc_cli
{
    public class HttpProxySetting : IDisposable
    {
        /// <summary>
        /// Stores values as given; nothing here checks the port range or that host is non-empty.
        /// </summary>
        public HttpProxySetting(string host, int port, bool isEnabled, string username, string password, bool isAuthenticationEnabled)
        {
            this.host = host;
            this.port = port;
            this.username = username;
            this.password = password;
            this.isProxyEnabled = isEnabled;
            this.isProxyAuthenticationEnabled = isAuthenticationEnabled;
        }

        /// <summary>
        /// Shorter form for a proxy without authentication: the credentials become empty strings
        /// and the authentication flag is false.
        /// </summary>
        public HttpProxySetting(string host, int port, bool isEnabled)
        {
            this.host = host;
            this.port = port;
            this.username = "";
            this.password = "";
            this.isProxyEnabled = isEnabled;
            this.isProxyAuthenticationEnabled = false;
        }

        private void _Dispose()
        {
        }

        public string getHost()
        {
            return host;
        }

        public string getPassword()
        {
            return password;
        }

        public int getPort()
        {
            return port;
        }

        public string getUsername()
        {
            return username;
        }

        public bool isAuthenticationEnabled()
        {
            return isProxyAuthenticationEnabled;
        }

        public bool isEnabled()
        {
            return isProxyEnabled;
        }

        /// <summary>
        /// Neither path has anything to release.
        /// </summary>
        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public class InvalidProxySettingException : Exception
        {
            /// <summary>
            /// Constructing the exception writes an error log entry even if it is never thrown; the
            /// message is passed as the {0} argument.
            /// </summary>
            public InvalidProxySettingException(string detailMessage): base(detailMessage)
            {
                util_cli.Logger.getInstance().error("InvalidProxySettingException({0})", new Object[]{detailMessage});
            }
            /// <summary>
            /// Logs a fixed text, since there is no message to include.
            /// </summary>
            public InvalidProxySettingException(): base()
            {
                util_cli.Logger.getInstance().error("InvalidProxySettingException()", new Object[]{});
            }
        }

        private string host;
        private int port;
        private string username;
        private string password;
        private bool isProxyEnabled;
        private bool isProxyAuthenticationEnabled;
    }
}
