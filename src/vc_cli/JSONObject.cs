/*
 * Wraps a native JSON object that this class owns and reports how many members of each kind it
 * holds: objects, strings, ints, doubles, bools, nulls, and arrays of objects, strings, ints,
 * doubles and bools. Each count is a direct native call on the stored pointer. releaseNative
 * deletes the native object once and sets the pointer to null, so the counts are meant for use
 * before release.
 */
using System;

namespace vc_cli
{
    public partial class JSONObject : IDisposable
    {
        /// <summary>
        /// Takes ownership of the native object; releaseNative deletes it.
        /// </summary>
        internal unsafe JSONObject(vc.JSONObject* vcJsonObject)
        {
            this.m_vcJsonObject = vcJsonObject;
        }

        public unsafe void releaseNative()
        {
            // The null check makes repeated release and Dispose calls a no-op.
            if (null != this.m_vcJsonObject)
            {
                Module1.JSONObject_delete(this.m_vcJsonObject);
                this.m_vcJsonObject = null;
            }
        }

        private void _Dispose()
        {
            this.releaseNative();
        }

        /// <summary>
        /// Each count comes straight from the native object on every call.
        /// </summary>
        public unsafe int numObject()
        {
            return Module1.JSONObject_getNumberOfObject(this.m_vcJsonObject);
        }

        public unsafe int numString()
        {
            return Module1.JSONObject_getNumberOfString(this.m_vcJsonObject);
        }
        public unsafe int numInt()
        {
            return Module1.JSONObject_getNumberOfInt(this.m_vcJsonObject);
        }
        public unsafe int numDouble()
        {
            return Module1.JSONObject_getNumberOfDouble(this.m_vcJsonObject);
        }
        public unsafe int numBool()
        {
            return Module1.JSONObject_getNumberOfBool(this.m_vcJsonObject);
        }
        public unsafe int numNull()
        {
            return Module1.JSONObject_getNumberOfNull(this.m_vcJsonObject);
        }
        public unsafe int numObjectArray()
        {
            return Module1.JSONObject_getNumberOfObjectArray(this.m_vcJsonObject);
        }
        public unsafe int numStringArray()
        {
            return Module1.JSONObject_getNumberOfStringArray(this.m_vcJsonObject);
        }
        public unsafe int numIntArray()
        {
            return Module1.JSONObject_getNumberOfIntArray(this.m_vcJsonObject);
        }
        public unsafe int numDoubleArray()
        {
            return Module1.JSONObject_getNumberOfDoubleArray(this.m_vcJsonObject);
        }
        public unsafe int numBoolArray()
        {
            return Module1.JSONObject_getNumberOfBoolArray(this.m_vcJsonObject);
        }
        
        /// <summary>
        /// Both paths release the native object: explicit Dispose through _Dispose, and the other
        /// path directly.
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

        /// <summary>
        /// Visible across the assembly; null after releaseNative.
        /// </summary>
        internal unsafe vc.JSONObject* m_vcJsonObject;
    }
}
