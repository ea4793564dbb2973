// Stands in for UnityEngine.UI.Button: a clickable control whose onClick runs its listeners; it can be made non-interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}
