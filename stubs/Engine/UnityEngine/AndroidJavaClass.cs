// Stands in for UnityEngine.AndroidJavaClass: the Unity player's Java class, whose currentActivity carries the ad SDK.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)Activity;
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }
}
