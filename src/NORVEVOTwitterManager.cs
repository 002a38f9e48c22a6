/// <summary>
/// Twitter sign-in settings: Init stores the app's consumer key and secret.
/// </summary>
public class NORVEVOTwitterManager
{
	private static NORVEVOTwitterManager _Instance;

	private string _ConsumerKey;

	private string _ConsumerSecret;

	public static NORVEVOTwitterManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new NORVEVOTwitterManager();
			}
			return _Instance;
		}
	}

	public void Init(string inConsumerKey, string inConsumerSecret)
	{
		_ConsumerKey = inConsumerKey;
		_ConsumerSecret = inConsumerSecret;
	}
}
