// Stand-in for Google Play Games' PlayGamesClientConfiguration (GooglePlayGames.BasicApi): the default configuration, built and handed on.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
