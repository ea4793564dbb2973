using UnityEngine;

/// <summary>
/// Declares no fields. Unity still invokes the empty Update each frame.
/// </summary>
public class Probe_Helper_Seat : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
