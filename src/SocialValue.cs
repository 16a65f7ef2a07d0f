/// <summary>
/// Store, leaderboard and share settings of the game.
/// </summary>
public class SocialValue
{
	// the no-ads product
	public static string iap_item_name0 = "noads";
	/// <summary>
	/// getLeaderboardID returns this id for every platform.
	/// </summary>
	public static string leaderboard_android = "leaderboard_best_score";

	static string storeURL = "https://play.google.com/store/apps/details?id=com.example.territory";

	public static string getLeaderboardID()
	{
		return leaderboard_android;
	}

	public static string getRateURL()
	{
		return storeURL;
	}

	/// <summary>
	/// The store address is escaped with Uri.EscapeDataString, so its own ? and = become percent
	/// codes inside the share link's query.
	/// </summary>
	public static string getFBShareURL()
	{
		return "https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(storeURL);
	}

	public static string getTWShareURL()
	{
		return "https://twitter.com/intent/tweet?url=" + System.Uri.EscapeDataString(storeURL);
	}
}
