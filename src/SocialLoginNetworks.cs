/// <summary>
/// Holds string keys for the three social login networks, as static fields.
/// </summary>
public class SocialLoginNetworks
{
	public static string Facebook = "facebook";
	public static string GooglePlayGames = "google_play_games";
	public static string GameCenter = "game_center";
}
