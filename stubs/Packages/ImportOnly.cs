// Stands in for outside packages that the games import without using anything from them: TextMeshPro, SimpleJSON, Path Creator, NativeGallery, a TTS plugin.
namespace TMPro { internal static class ImportOnly { } }
namespace SimpleJSON { internal static class ImportOnly { } }
namespace PathCreation { internal static class ImportOnly { } }
namespace NativeGalleryNamespace { internal static class ImportOnly { } }
namespace TTSNamespace { internal static class ImportOnly { } }
