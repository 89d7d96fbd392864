// Stands in for the Play Games plug-in types and namespaces that the game's Play Games files name
// but do not hold; the internal markers only make the namespaces exist.
namespace GooglePlayGames.Native { internal class NamespaceMarker { } }
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.BasicApi { internal class NamespaceMarker { } }
namespace GooglePlayGames.BasicApi.Multiplayer { internal class NamespaceMarker { } }
namespace GooglePlayGames.OurUtils { internal class NamespaceMarker { } }
namespace Com.Google.Android.Gms.Common.Api { public class Status { } }
