/// <summary>
/// 大数显示: 1234 -> 1.23K, 4560000 -> 4.56M ...
/// </summary>
public static class BigNum
{
    // 每千进一位
    static readonly string[] units = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af" };

    public static string ToLargeNum(double num)
    {
        string sign = num < 0 ? "-" : "";
        double abs = System.Math.Abs(num);
        // Below 1000 the value is truncated toward zero, so 999.9 prints 999 and -5.5 prints -5.
        if (abs < 1000)
            return sign + ((long)abs).ToString();

        int unit = 0;
        while (abs >= 1000 && unit < units.Length - 1)
        {
            abs /= 1000;
            unit++;
        }
        // 保留两位小数, 不四舍五入进位, 去掉末尾的0
        abs = System.Math.Floor(abs * 100 + 1e-9) / 100;
        // Floor keeps two decimals without rounding up, so 1239 becomes 1.239 and then 1.23K. The
        // "0.##" format drops trailing zeros, so 2000 prints 2K and 1500 prints 1.5K.
        return sign + abs.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + units[unit];
    }

    public static string ToLargeNum(this long num)
    {
        return ToLargeNum((double)num);
    }

    public static string ToLargeNum(this int num)
    {
        return ToLargeNum((double)num);
    }
}
