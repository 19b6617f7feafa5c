// Stand-in for outside libraries that scripts import without using anything from them (DOTween, Google Play Games, Mad Pixel Machine commons, Master Audio, More Effective Coroutines, ootii Message Dispatcher, DaiMangou editor, A* RVO, Energy Bar Toolkit examples): one placeholder type declares each namespace.
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace GooglePlayGames { internal static class NamespaceMarker { } }
namespace MadCommons { internal static class NamespaceMarker { } }
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
namespace MovementEffects { internal static class NamespaceMarker { } }
namespace com.ootii.Messages { internal static class NamespaceMarker { } }
namespace DaiMangou.Editor { internal static class NamespaceMarker { } }
namespace Pathfinding.RVO { internal static class NamespaceMarker { } }
namespace EnergyBarToolkit.Example { internal static class NamespaceMarker { } }
