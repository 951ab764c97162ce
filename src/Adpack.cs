/// <summary>
/// The ad and store ids. Placeholders, to be replaced with the published ones.
/// </summary>
public class Adpack {

	public const string AD_MOB_ID = "YOUR_ADMOB_BANNER_ID";
	public const string AD_MOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public const string PACKAGE_NAME = "YOUR_PACKAGE_NAME";
}
