// Stand-in for the game services plug-in (GooglePlayGames): types that src/GooglePlayGames only names, declared empty.
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }

    public class PlayerStats { }
}

namespace GooglePlayGames.Native
{
    /// <summary>Named only so that the namespace can be imported.</summary>
    public class NativeClient { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.Android
{
    /// <summary>Named only so that the namespace can be imported.</summary>
    public class AndroidClient { }
}
