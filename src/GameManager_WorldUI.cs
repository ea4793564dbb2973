/*
 * A MonoBehaviour with empty Start and Update methods and no state.
 */
using UnityEngine;

public class GameManager_WorldUI : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
