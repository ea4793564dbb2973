// Stands in for UnityEngine.SerializeField: marks a private field Unity serializes (Instantiate copies it, JsonUtility writes it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
