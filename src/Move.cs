/*
 * Sets the sortingOrder of this object's SpriteRenderer and MeshRenderer from a Y position on
 * every frame, so lower objects draw in front. It reads standardTrans when that is assigned and
 * its own transform otherwise.
 */
using UnityEngine;
using Spine.Unity;

public class Move : MonoBehaviour
{
    [SerializeField]
    private Transform standardTrans; 
    /// <summary>
    /// Scales by 100, truncates toward zero, then negates: y = 1.234 gives 123.4, then 123, then
    /// -123, and y = -0.5 gives 50.
    /// </summary>
    public static int Y2SortingOrder(float y)
    {
        return -(int)(y * 100);
    }

    void Update()
    {
        //在移动脚本中使用Update
        UpdateLayer();
    }
    private void UpdateLayer()
    {
        //从预制件的位置计算出排序层次 
        //把大于浮点的值强制转换成整数时，后面的数字就会被舍弃掉，不管是正数还是负数。
        //比如3.14的强制转换结果是3，-5.48的强制转换结果是-5。
        
        if(standardTrans == null)
        {
            if(GetComponent<SpriteRenderer>() != null)
                GetComponent<SpriteRenderer>().sortingOrder = Y2SortingOrder(GetComponent<Transform>().position.y);
            if (GetComponent<MeshRenderer>() != null)
                GetComponent<MeshRenderer>().sortingOrder = Y2SortingOrder(GetComponent<Transform>().position.y);

        }
        else
        {
            if(GetComponent<SpriteRenderer>() != null)
                GetComponent<SpriteRenderer>().sortingOrder = Y2SortingOrder(standardTrans.position.y);
            if (GetComponent<MeshRenderer>() != null)
                GetComponent<MeshRenderer>().sortingOrder = Y2SortingOrder(standardTrans.position.y);
        }
    }
}
