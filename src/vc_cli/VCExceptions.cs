/*
 * Defines the base exception for the wrappers and two subclasses that carry error codes.
 * ConferenceException holds a main and a detail conference code, plus an optional cid and name.
 * SessionException holds a main session code and an optional detail code. Each enum gives explicit
 * numbers listed out of order, so an int maps to a member by value, not by position. Each subclass
 * constructor sets its fields inside try/finally, and disposes the base only if those assignments
 * do not complete.
 */
using System;

namespace vc_cli
{
    /// <summary>
    /// Also IDisposable, but it holds nothing to free, so Dispose only suppresses finalization.
    /// </summary>
    public class VCException : Exception, IDisposable
    {
        public VCException(string detailMessage)
        : base(detailMessage)
        {
        }

        public VCException()
        : base()
        {
        }

        private void _Dispose()
        {
        }

        /// <summary>
        /// Both paths do nothing; _Dispose is empty.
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
    }

    public class ConferenceException : VCException
    {
        /// <summary>
        /// Values cover 0 to 9 with none repeated; an int outside that range still casts, but
        /// prints as its number.
        /// </summary>
        public enum ConferenceError 
        {
            INTERNAL_ERROR = 3, /*!< SDK or application internal error */
            SESSION_DISCONNECTED = 8, /*!< Session disconnected */

            COMMON_ERROR = 1, /*!< Common error */
            INVITE_FAILED = 4, /*!< Invite failed */
            CANCEL_INVITE_FAILED = 0, /*!< Cancel invite failed */
            RINGING_FAILED = 7, /*!< Ringing operation failed */
            JOIN_FAILED = 5, /*!< Conference join failure */
            CREATE_ROOM_FAILED = 6, /*!< Create conference room failure */
            START_CONFERENCE_FAILED = 9, /*!< Fail to start conference */
            GET_ATTENDEE_LIST_FAILED = 2, /*!< Fail to get attendee list */
        };

        /// <summary>
        /// Values cover 0 to 39 with each used once, for example 0 is CONFERENCE_ERROR_CONCURRENT
        /// and 39 is V_PROCESS_ERROR.
        /// </summary>
        public enum ConferenceDetailError
        {
            TIME_OUT = 35,
            NETWORK_ERROR = 34,
            V_CLIENT_ERROR = 36, 
	        V_LICENSE_ACTIVATION_FAILED = 38, 
	        V_LICENSE_ACTIVATION_EXPIRED = 37, 
            CONFERENCE_ERROR_UNKNOWN = 12,
            CONFERENCE_ERROR_REQUEST = 7,
            CONFERENCE_ERROR_JSON = 6,
            CONFERENCE_ERROR_DATANOTFOUND = 2,
            CONFERENCE_ERROR_CONCURRENT = 0,
            CONFERENCE_ERROR_TIMEOUT = 11,
            CONFERENCE_ERROR_DB = 3,
            CONFERENCE_ERROR_FATAL = 4,
            CONFERENCE_ERROR_STATE_SELF = 10,
            CONFERENCE_ERROR_STATE_ANOTHER = 9,
            CONFERENCE_ERROR_FORWARDING = 5,
            CONFERENCE_ERROR_CONNECTION_LIMIT = 1,
            CONFERENCE_ERROR_V_ACCOUNT_LIMIT = 15,
            CONFERENCE_ERROR_V_ACCOUNT_FULL = 14,
            CONFERENCE_ERROR_V_CONF_STATE_FULL = 17,
            CONFERENCE_ERROR_V_SERVER_FATAL_SELF = 22,
            CONFERENCE_ERROR_V_SERVER_FATAL_ANOTHER = 21,
            CONFERENCE_ERROR_V_SERVER_MISMATCH = 23,
            CONFERENCE_ERROR_ROSTER_UNREGISTERED = 8,
            CONFERENCE_ERROR_USERNOTFOUND = 13,
            CONFERENCE_ERROR_VIDYO_LOGIN = 28,
            CONFERENCE_ERROR_VIDYO_SEARCH = 32,
            CONFERENCE_ERROR_V_CONF_ID = 16,
            CONFERENCE_ERROR_VIDYO_UPDATEMEMBER = 33,
            CONFERENCE_ERROR_V_CONF_STATE_PRIVATE = 18,
            CONFERENCE_ERROR_V_CONF_STATE_PRIVATE_CODE_NOTFOUND = 20,
            CONFERENCE_ERROR_V_CONF_STATE_PRIVATE_CODE_MISMATCH = 19,
            CONFERENCE_ERROR_V_STATUS = 24,
            CONFERENCE_ERROR_VIDYO_MYENDPOINTSTATUS = 30,
            CONFERENCE_ERROR_VIDYO_JOIN = 26,
            CONFERENCE_ERROR_VIDYO_DIRECTCALL = 25,
            CONFERENCE_ERROR_VIDYO_LOGOUT = 29,
            CONFERENCE_ERROR_VIDYO_REGISTERLICENSE = 31,
            CONFERENCE_ERROR_VIDYO_LINKENDPOINT = 27,
	        V_PROCESS_ERROR = 39,
	    };

        /// <summary>
        /// Form that also records which cid and name the failure concerns.
        /// </summary>
        public ConferenceException(ConferenceError error, ConferenceDetailError detailError, string detailMessage, string cid, string name)
            : base(detailMessage)
        {
            // vcppSuccess turns true only after every field is set, so finally disposes the base
            // only when an assignment did not finish.
            bool vcppSuccess = false;
            try
            {
                this.error = error;
                this.detailError = detailError;
                this.cid = cid;
                this.name = name;
                vcppSuccess = true;
            }
            finally
            {
                if (!vcppSuccess)
                {
                    // VCException's Dispose(true) only runs its empty _Dispose, so this path frees
                    // nothing.
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Without cid and name, those fields stay null, so getCid and getName return null.
        /// </summary>
        public ConferenceException(ConferenceError error, ConferenceDetailError detailError, string detailMessage)
            : base(detailMessage)
        {
            bool vcppSuccess = false;
            try
            {
                this.error = error;
                this.detailError = detailError;
                vcppSuccess = true;
            }
            finally
            {
                if (!vcppSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Main code as passed to the constructor.
        /// </summary>
        public ConferenceError getError()
        {
            return this.error;
        }

        public ConferenceDetailError getDetailError()
        {
            return this.detailError;
        }
        
        /// <summary>
        /// Null when the short constructor was used.
        /// </summary>
        public string getCid()
        {
            return this.cid;
        }
        
        public string getName()
        {
            return this.name;
        }

        private ConferenceError error;
        private ConferenceDetailError detailError;
        private string cid;
        private string name;
    }

    public class SessionException : VCException
    {

        /// <summary>
        /// Values cover 0 to 27 with each used once.
        /// </summary>
        public enum SessionError 
	    {
		    /*! Internal error. */
		    INTERNAL_ERROR = 8,
		    CRITICAL_VERSION_MISMATCHED = 4,
		    /*! Timeout error. */
		    LOGIN_TIMEOUT_IN_AUTH = 14,
		    LOGIN_TIMEOUT_IN_UDC = 15,
		    LOGIN_PROXY_AUTHENTICATION_FAILED = 12,
		    LOGIN_TIMEOUT = 13,
                /*! Network error. */
	        NETWORK_ERROR = 18,
	        APPLICATION_NOT_FOUND = 2,
		    /*! This error means that login failed due to invalid username or password. */
		    USER_AUTHENTICATION_FAILED = 24,
		    USER_NOT_AVAILABLE = 25,
		    /*! This error means that login failed due to unknown reason. */
		    LOGIN_FAILED = 11,
		    SESSION_DISCONNECTED = 22,
		    LOGOUT_TIMEOUT = 17,
		    LOGOUT_FAILED = 16,
		    /*! The session token is expired. */
		    TOKEN_EXPIRED = 23,
		    ADD_CONTACT_REQUEST_FAILED = 1, 
		    EDIT_CONTACT_REQUEST_FAILED = 6, 
		    DELETE_CONTACT_REQUEST_FAILED = 5, 
		    GET_USER_NAME_TIMEOUT = 7,
		    ACCEPT_CONTACT_REQUEST_TIMEOUT = 0, 
		    REJECT_CONTACT_REQUEST_TIMEOUT = 19,
		    REQUEST_FAILED = 20,
		    REQUEST_TIMEOUT = 21,
		    LOG_UPLOAD_FAILED = 10,
		    INVALID_LOG_UPLOAD_RESPONSE = 9,
		    CANCEL_UPLOADING_LOG_FILE_TIMEOUT = 3,
		    SEND_MESSAGE_FAILED = 27,
		    REFRESH_TOKEN_FAILED = 26,
	    };

        /// <summary>
        /// Values cover 0 to 40 with each used once; 0 is CONTACT_ERROR_CID_IS_SELF.
        /// </summary>
        public enum SessionDetailError
	    {
		    CONTACT_ERROR_UNKNOWN = 23,
		    CONTACT_ERROR_INVALID_REQUEST = 6,
		    CONTACT_ERROR_INVALID_NAME_CHARACTER = 4,
		    CONTACT_ERROR_INVALID_NAME_KANA_CHARACTER = 5,
		    CONTACT_ERROR_TIME_OUT = 19,
		    CONTACT_ERROR_PROXY_AUTHENTICATION_FAILED = 12,
		    CONTACT_ERROR_NETWORK_ERROR = 10,
		    CONTACT_ERROR_JSON = 7,
		    CONTACT_ERROR_URL = 25,
		    CONTACT_ERROR_DB = 2,
		    CONTACT_ERROR_FATAL = 3,
		    CONTACT_ERROR_CID_IS_SELF = 0,
		    CONTACT_ERROR_UDC_ID_EMPTY = 21,
		    CONTACT_ERROR_UDC_ID_NOT_EXIST = 22,
		    CONTACT_ERROR_CONCURRENT = 1,
		    CONTACT_ERROR_REGISTERED = 13,
		    CONTACT_ERROR_UNREGISTERED = 24,
		    CONTACT_ERROR_SIZE_SELF = 18,
		    CONTACT_ERROR_SIZE_ANOTHER = 17,
		    CONTACT_ERROR_NAME = 8,
		    CONTACT_ERROR_NAME_KANA = 9,
		    CONTACT_ERROR_SENDER_NAME = 15,
		    CONTACT_ERROR_SENDER_NAME_KANA = 16,
		    CONTACT_ERROR_TYPE = 20,
		    CONTACT_ERROR_PROCESS = 11,
		    CONTACT_ERROR_REMOTE_UPDATE = 14,
		    PROFILE_ERROR_USER_NOT_FOUND = 26,
		    PROFILE_ERROR_FATAL = 27,
		    PROFILE_ERROR_UNAVAILABLE = 28,
		    NETWORK_ERROR_ = 29,
		    TIME_OUT = 30,
		    INVALID_RESPONSE = 31,
		    INVALID_REQUEST = 32,
		    AUTH_ERROR_UNKNOWN = 33,
		    AUTH_ERROR_INVALID_REQUEST = 34,
		    AUTH_ERROR_INVALID_CLIENT = 35,
		    AUTH_ERROR_INVALID_GRANT = 36,
		    AUTH_ERROR_UNAUTHORIZED_CLIENT = 37,
		    AUTH_ERROR_INVALID_SCOPE = 38,
		    AUTH_ERROR_UNSUPPORTED_GRANT_TYPE = 39,
		    SESSION_CONFLICT = 40
	    };

        /// <summary>
        /// Form that carries both a main and a detail code.
        /// </summary>
        public SessionException(SessionError error, SessionDetailError detailError, string detailMessage)
            : base(detailMessage)
        {
            bool vcppSuccess = false;
            try
            {
                this.error = error;
                this.detailError = detailError;
                vcppSuccess = true;
            }
            finally
            {
                if (!vcppSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// detailError is not set here and keeps its default 0, so getDetailError reports
        /// CONTACT_ERROR_CID_IS_SELF for exceptions built this way.
        /// </summary>
        public SessionException(SessionError error, string detailMessage)
            : base(detailMessage)
        {
            bool vcppSuccess = false;
            try
            {
                this.error = error;
                vcppSuccess = true;
            }
            finally
            {
                if (!vcppSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        public SessionError getError()
        {
            return this.error;
        }

        /// <summary>
        /// Returns 0, read as CONTACT_ERROR_CID_IS_SELF, when the two-argument constructor was
        /// used.
        /// </summary>
        public SessionDetailError getDetailError()
        {
            return this.detailError;
        }

        private SessionError error;
        private SessionDetailError detailError;
    }
}
