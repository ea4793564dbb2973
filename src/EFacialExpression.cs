/// <summary>
/// 角色表情
/// </summary>
public enum EFacialExpression
{
    normal,  //正常
    happy,   //高兴
    angry,   //生气
}
