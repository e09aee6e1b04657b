/*
 * Wraps a single native logger, obtained from Module1.Logger_getNativeInstance, in a lazily
 * created singleton. debug and error format their arguments through Module1.formatMessage and pass
 * the pinned text to the matching native call.
 */
using System;

namespace util_cli
{
    internal class Logger : IDisposable
    {
        private unsafe util.Logger* m_vcLogger;

        /// <summary>
        /// Set by the first getInstance call and kept for the rest of the process.
        /// </summary>
        private static Logger instance = null;

        private unsafe Logger()
        {
            this.m_vcLogger = Module1.Logger_getNativeInstance();
        }

        /// <summary>
        /// Formats the message with formatMessage and hands the text to the native logger.
        /// </summary>
        public unsafe void debug(string format, object[] arg)
        {
            // fixed pins the formatted string only for the native call; the pointer is valid until
            // the block ends.
            fixed (char* text = Module1.formatMessage(format, arg))
            {
                Module1.Logger_debug(this.m_vcLogger, text);
            }
        }

        /// <summary>
        /// Same path as debug, sent to the native error call.
        /// </summary>
        public unsafe void error(string format, object[] arg)
        {
            fixed (char* text = Module1.formatMessage(format, arg))
            {
                Module1.Logger_error(this.m_vcLogger, text);
            }
        }

        private void _Dispose()
        {
        }

        private void _Finalize()
        {
        }

        public static Logger getInstance()
        {
            if (null == instance)
            {
                instance = new Logger();
            }
            return instance;
        }

        /// <summary>
        /// Both paths do nothing here, and no code in this class deletes the native logger.
        /// </summary>
        protected virtual void Dispose(bool vcppDisposing)
        {
            if (vcppDisposing)
            {
                this._Dispose();
                return;
            }
            this._Finalize();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
