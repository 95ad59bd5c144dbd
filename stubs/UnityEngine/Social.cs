// Stand-in for the Unity engine's Social API: the active platform (a local one by default) and its
// local user. The local platform signs in at once and prints its achievements screen.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
		public static SocialPlatforms.ILocalUser localUser => Active.localUser;

		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI();
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public void Authenticate(Action<bool> callback) => callback(true);
		public void ShowAchievementsUI() => Engine.Imprimir("Logros (local)");
	}
}
