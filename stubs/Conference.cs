// Stand-in for the SDK's conference (vc::Conference): its media type.
namespace vc
{
    internal struct Conference
    {
        internal enum MediaType { }
    }
}
