// The first commit imports these namespaces (`using X;`) without using a type from them; a using
// of a namespace that holds no type does not compile, so each holds one marker type. Challenges
// holds PulseAnim (PulseAnim.cs) and needs no marker.

namespace Addressler { internal static class NamespaceMarker { } }
namespace kids.shared.animations { internal static class NamespaceMarker { } }
namespace Gallarex.DesignPatterns { internal static class NamespaceMarker { } }
namespace MorphemsCHAM { internal static class NamespaceMarker { } }
namespace UniversalProject { internal static class NamespaceMarker { } }
namespace Source.Scripts.Audio { internal static class NamespaceMarker { } }
namespace Scripts.ProjectSpecific.Reward { internal static class NamespaceMarker { } }
namespace Challenge_609 { internal static class NamespaceMarker { } }
namespace GameScripts.MainScripts.Level { internal static class NamespaceMarker { } }
namespace Games.Game_552.Game_552 { internal static class NamespaceMarker { } }
