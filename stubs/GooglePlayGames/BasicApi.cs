// Stand-in for Google Play Games for Unity (GooglePlayGames.BasicApi): the client configuration and the
// enums and classes that the game's sources name.
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public enum Gravity { }

    public class PlayerStats { }

    public struct PlayGamesClientConfiguration
    {
        internal bool IsEnableSavedGames { get; private set; }

        public class Builder
        {
            bool enableSavedGames;

            public Builder EnableSavedGames()
            {
                enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsEnableSavedGames = enableSavedGames };
            }
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames
{
    public interface TokenClient { }
}
