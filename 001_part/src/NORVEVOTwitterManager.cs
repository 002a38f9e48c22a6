/// <summary>
/// Twitter sign-in settings: Init stores the app's consumer key and secret.
/// </summary>
public class NORVEVOTwitterManager
{
	private static NORVEVOTwitterManager _Instance;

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

	public string ConsumerKey
	{
		get; private set;
	}

	public string ConsumerSecret
	{
		get; private set;
	}

	public void Init(string inConsumerKey, string inConsumerSecret)
	{
		ConsumerKey = inConsumerKey;
		ConsumerSecret = inConsumerSecret;
	}
}
