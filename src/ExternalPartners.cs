/// <summary>
/// Collects string keys naming external services, from social login and stores to ads, attribution,
/// analytics and support, as shared static fields. Some values repeat those in AdNetworks and
/// SocialLoginNetworks, and three other keys name user or app identifiers rather than services.
/// </summary>
public class ExternalPartners
{
	public static string GameUserId = "gameUserId";

	public static string Facebook = "facebook";

	public static string FacebookUserId = "facebookUserId";
	public static string FacebookAppId = "facebookAppId";

	public static string GooglePlayGames = "google_play_games";

	public static string GameCenter = "game_center";

	public static string AdMob = "adMob";
	public static string Headerlift = "headerlift";

	public static string AppsFlyer = "appsFlyer";

	public static string DeltaDNA = "deltaDNA";

	public static string Helpshift = "helpshift";

	public static string Adjust = "adjust";

	public static string Steam = "steam";

	public static string AppleSignIn = "appleSignIn";

	public static string Firebase = "firebase";

	public static string GameAnalytics = "gameAnalytics";
}
