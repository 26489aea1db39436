/// <summary>
/// Analytics names of the floating video ad.
/// </summary>
public static class FloatVideoAd
{
    public const string CATE = "float_video_ad";
    public const string ACT_DOWNLOAD_VIDEO = "download_video";
}
