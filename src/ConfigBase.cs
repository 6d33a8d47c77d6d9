/// <summary>
/// Holds one shared setting for the rating store, GooglePlay by default.
/// </summary>
public class ConfigBase
{
	public enum RateProvider
	{
		GooglePlay,
		AppStore
	}

	public static readonly ConfigBase instance = new ConfigBase();

	public RateProvider rateProvider = RateProvider.GooglePlay;
}
