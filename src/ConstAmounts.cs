/// <summary>
/// Holds fixed default values for camera zoom, screen resolution in pixels and scene extents
/// measured from the center.
/// </summary>
public class ConstAmounts
{
	/* 默认缩放值 */
    public const float CameraOrthographicSizeDefault = 6.5f;

    /* 游戏可视区域宽高 */
    public const float ScreenSizeDefault_X = 750f;
    public const float ScreenSizeDefault_Y = 1334f;

    /* 场景Center到边框距离 */
    public const float SceneSizeHeight = 16.5f;       //屏幕长度
    public const float SceneSizeWidth = 7.31f;         //屏幕宽度

    /// <summary>
    /// Top 10 plus bottom 6.5 equals SceneSizeHeight's 16.5.
    /// </summary>
    public const float SceneSizeTopToCenter = 10f;    //顶部距离
    public const float SceneSizeBottomToCenter = 6.5f;   //底部距离

}
