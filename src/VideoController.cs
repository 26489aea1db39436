/// <summary>
/// Lazily created singleton; Setup copies the stored video_record_switch flag into
/// Reg.videoRecordStatus, which stays false until it runs.
/// </summary>
public class VideoController
{
    private static VideoController instance;

    public static VideoController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new VideoController();
            }

            return instance;
        }
    }

    public void Setup()
    {
        Reg.videoRecordStatus = CPlayerPrefs.GetBool("video_record_switch");
    }
}
