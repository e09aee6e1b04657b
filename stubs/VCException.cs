// Stand-in for the SDK's opaque types that the wrapper only names: vc::VCException, the
// questionnaire client with its exception and error, and the static analysis client.
using System.Runtime.InteropServices;

namespace vc
{
    internal struct VCException { }

    internal struct QuestionnaireClient
    {
        // The error code sits at byte 520.
        [StructLayout(LayoutKind.Sequential, Size = 524)]
        internal struct QuestionnaireClientException { }

        internal enum QuestionnaireError { }
    }

    internal struct StaticAnalysisGenericClient { }
}

internal partial class Module1
{
    // The exception's destructor; the stand-in holds nothing to free.
    internal static unsafe void VCException_destruct(vc.VCException* self)
    {
    }
}
