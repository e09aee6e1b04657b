// Stand-in for the SDK's log upload client (vc::LogUploadClient).
namespace vc
{
    internal struct LogUploadClient { }
}
