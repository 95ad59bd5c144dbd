// Stand-in for the Play Games sign-in plug-in: Activate makes it Social.Active; signing in answers a
// second later, and succeeds unless a test sets SignInRefused; its leaderboard screen is printed.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public static bool SignInRefused;

		public ILocalUser localUser { get; } = new BasicApi.PlayGamesLocalUser();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut() => ((BasicApi.PlayGamesLocalUser) localUser).authenticated = false;

		public void ShowAchievementsUI() => Engine.Imprimir("Play Games: logros");

		public void ShowLeaderboardUI(string tabla) => Engine.Imprimir("Play Games: tabla " + tabla);
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate(System.Action<bool> callback) => Engine.Despues(1, null, () => {
			authenticated = !PlayGamesPlatform.SignInRefused;
			callback(authenticated);
		});
	}
}
