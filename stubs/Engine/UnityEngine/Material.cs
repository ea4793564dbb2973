// Stands in for UnityEngine.Material: a render material asset (a blank placeholder).
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
