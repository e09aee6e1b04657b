// Stand-in for the SDK's native session (vc::Session): the logged-in cid.
namespace vc
{
    internal unsafe struct Session
    {
        internal char* cid;
    }
}

internal partial class Module1
{
    internal static unsafe char* Session_getCid(vc.Session* self)
    {
        return self->cid;
    }
}
