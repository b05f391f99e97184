// Stand-in for Unity's bridge to the Android activity: every call prints "activity: <name> <args>"
// and does nothing else. The activity's answers come from the host's send command.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

        public void Call(string methodName, params object[] args) =>
            Debug.Log(("activity: " + methodName + " " + string.Join(" ", args)).TrimEnd());

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
