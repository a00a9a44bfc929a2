/// <summary>
/// Holds string keys that name two ad networks, as shared static fields.
/// </summary>
public class AdNetworks
{
	public static string AdMob = "adMob";
	public static string Headerlift = "headerlift";
}
