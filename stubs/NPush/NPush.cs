// Stand-in for the NPush push-notification plug-in (namespace NPush.Unity): BobRoomInputManagerScript imports the
// namespace and uses nothing from it, so the namespace only has to exist.
namespace NPush.Unity
{
    internal static class NPushNamespace
    {
    }
}
