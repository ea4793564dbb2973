/// <summary>
/// 类型转换
/// </summary>
public static class TypeConversion
{
    /// <summary>
    /// 表情 转 Spine "biaoqing" 槽位上的附件名
    /// </summary>
    public static string EFacialExpressionToAttachmentName(EFacialExpression eFacialExpression)
    {
        // Happy and angry each get their own attachment name; every other expression falls to the
        // default attachment.
        switch (eFacialExpression)
        {
            case EFacialExpression.happy:
                return "gaoxing";
            case EFacialExpression.angry:
                return "shengqi";
            default:
                return "zhengchang";
        }
    }

    /// <summary>
    /// 表情 转 特效节点名（Visible/Effect/下），无特效返回空
    /// </summary>
    public static string EFacialExpressionToEffectName(EFacialExpression eFacialExpression)
    {
        // Only happy and angry have an effect node. Any other expression yields string.Empty,
        // never null.
        switch (eFacialExpression)
        {
            case EFacialExpression.happy:
                return "fx_happy";
            case EFacialExpression.angry:
                return "fx_angry";
            default:
                return string.Empty;
        }
    }
}
