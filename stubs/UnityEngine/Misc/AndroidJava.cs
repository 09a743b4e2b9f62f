// Stand-in for Unity's UnityEngine.AndroidJavaClass and AndroidJavaObject (engine not available here): there is no Java VM, so making one
// throws, as Unity does off Android; callers fall back in their catch.
namespace UnityEngine
{
    using System;

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception("No Java VM: " + className + " cannot be reached on this platform.");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            throw new Exception("No Java VM: " + methodName + " cannot be called on this platform.");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw new Exception("No Java VM: " + fieldName + " cannot be read on this platform.");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
