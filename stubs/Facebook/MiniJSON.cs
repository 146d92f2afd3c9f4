// Stand-in for Facebook.MiniJSON (Facebook SDK for Unity): not the real library. The game only imports the
// namespace and uses nothing from it, so this empty type just makes the namespace exist.
namespace Facebook.MiniJSON
{
    internal static class Json
    {
    }
}
