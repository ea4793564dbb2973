using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Holds only static members. It derives from MonoBehaviour but has no per-instance state.
/// </summary>
public class Util_Normal : MonoBehaviour
{
	//--全局ID
	static long ID = 1;
	static public long makeID()
	{
		// IDs run 1, 2, … up to long.MaxValue. After long.MaxValue is returned, the next call
		// returns 1 again.
		if (ID < long.MaxValue)
		{
			return ID++;
		}
		else if (ID == long.MaxValue)
		{
			ID = 1;
			return long.MaxValue;
		}
		else
		{
			return 1;
		}
	}
	/// <summary>
	/// 计算排序
	/// </summary>
	/// <returns>The by position.</returns>
	/// <param name="y">The y coordinate.</param>
	public static int Y2SortingOrder(float y)
	{
		// Higher y gives a lower order, so objects lower on screen draw in front. For example, y =
		// 1.234 gives -123. Truncation toward zero maps both 0.005 and -0.005 to 0.
		return -(int)(y * 100);
	}

	#region 颜色定义
	/// <summary>
	/// 获取当前时间戳(格林尼治时间)
	/// </summary>
	/// <returns></returns>
	public static long GetTimeStamp()
	{
		TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		// Convert.ToInt64 rounds half to even instead of truncating, so 10.5 s becomes 10 but 11.5
		// s becomes 12.
		return Convert.ToInt64(ts.TotalSeconds);
	}
	/// <summary>
	/// 字体灰色编辑器颜色
	/// </summary>
	public static Color ColorGray_Text = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f, 1);
	/// <summary>
	/// 深灰色描边编辑器颜色
	/// </summary>
	public static Color ColorGray_TextOutLine_Deep = new Color(70.0f / 255.0f, 70.0f / 255.0f, 70.0f / 255.0f, 1);
	/// <summary>
	/// 字体按钮淡黄色1编辑器颜色
	/// </summary>
	public static Color ColorButtonText1 = new Color(243.0f / 255.0f, 226.0f / 255.0f, 144.0f / 255.0f, 1);
	/// <summary>
	/// 字体按钮黑黄色描边1编辑器颜色
	/// </summary>
	public static Color ColorButtonTextOutline1 = new Color(81.0f / 255.0f, 39.0f / 255.0f, 17.0f / 255.0f, 1);

	/// <summary>
	/// 不够的显示的字体颜色
	/// </summary>
	public static Color ColorGoldFishNotEnough = new Color(202.0f / 255.0f, 78.0f / 255.0f, 3.0f / 255.0f, 1);

	/// <summary>
	/// 价格文本的颜色
	/// </summary>
	public static Color ColorPriceText = new Color(1.0000f, 0.9882353f, 0.95686275f, 1.0000f);

	/// <summary>
	/// 价格文本的描边颜色
	/// </summary>
	public static Color ColorPriceTextOutline = new Color(0.20784314f, 0.14509805f, 0.05882353f, 0.5019608f);
	#endregion
}
