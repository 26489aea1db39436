public class GiftManager
{
    private static GiftManager instance;

    public static GiftManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftManager();
            }

            return instance;
        }
    }

    public bool IsShowWinpageVideoButton()
    {
        return AppHintRewardAd.Double.IsLoaded();
    }
}
