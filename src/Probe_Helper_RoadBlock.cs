using UnityEngine;

public class Probe_Helper_RoadBlock : MonoBehaviour
{
    private void Awake()
    {
        SetSortingOrders();
    }

    public void SetSortingOrders()
    {
        SpriteRenderer[] sprites = this.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sp in sprites)
        {
            sp.sortingOrder = Util_Normal.Y2SortingOrder(sp.transform.position.y);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
