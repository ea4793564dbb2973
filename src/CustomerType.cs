/// <summary>
/// 顾客类型
/// </summary>
public enum CustomerType
{
    normal,
}
