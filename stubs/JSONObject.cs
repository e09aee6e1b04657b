// Stand-in for the SDK's JSON object (vc::JSONObject): parses the text with Newtonsoft.Json and
// counts the top-level members of each kind.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace vc
{
    internal struct JSONObject
    {
        // GCHandle of the parsed JObject.
        internal IntPtr json;
    }
}

internal partial class Module1
{
    internal static unsafe vc.JSONObject* JSONObject_new(char* text)
    {
        vc.JSONObject* self = (vc.JSONObject*) @new((uint) sizeof(vc.JSONObject));
        self->json = GCHandle.ToIntPtr(GCHandle.Alloc(JObject.Parse(new string(text))));
        return self;
    }

    internal static unsafe void JSONObject_delete(vc.JSONObject* self)
    {
        GCHandle.FromIntPtr(self->json).Free();
        delete(self);
    }

    /// <summary>
    /// Counts the members whose value is of type, or with inArray, the arrays whose elements all
    /// are.
    /// </summary>
    private static unsafe int JSONObject_count(vc.JSONObject* self, JTokenType type, bool inArray)
    {
        JObject json = (JObject) GCHandle.FromIntPtr(self->json).Target;
        return json.Properties().Count(member => inArray
            ? member.Value.Type == JTokenType.Array && member.Value.All(element => element.Type == type)
            : member.Value.Type == type);
    }

    internal static unsafe int JSONObject_getNumberOfObject(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Object, false);
    }

    internal static unsafe int JSONObject_getNumberOfString(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.String, false);
    }

    internal static unsafe int JSONObject_getNumberOfInt(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Integer, false);
    }

    internal static unsafe int JSONObject_getNumberOfDouble(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Float, false);
    }

    internal static unsafe int JSONObject_getNumberOfBool(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Boolean, false);
    }

    internal static unsafe int JSONObject_getNumberOfNull(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Null, false);
    }

    internal static unsafe int JSONObject_getNumberOfObjectArray(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Object, true);
    }

    internal static unsafe int JSONObject_getNumberOfStringArray(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.String, true);
    }

    internal static unsafe int JSONObject_getNumberOfIntArray(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Integer, true);
    }

    internal static unsafe int JSONObject_getNumberOfDoubleArray(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Float, true);
    }

    internal static unsafe int JSONObject_getNumberOfBoolArray(vc.JSONObject* self)
    {
        return JSONObject_count(self, JTokenType.Boolean, true);
    }
}
