// Stand-in for namespaces the scripts import but never use (Google.ProtocolBuffers, UnityStandardAssets.CinematicEffects, BriviVel.Utilities).
// A namespace exists only with a type in it, so each holds one empty placeholder.

namespace Google.ProtocolBuffers
{
    internal class ProtocolBuffersPlaceholder { }
}

namespace UnityStandardAssets.CinematicEffects
{
    internal class CinematicEffectsPlaceholder { }
}

namespace BriviVel.Utilities
{
    internal class UtilitiesPlaceholder { }
}
