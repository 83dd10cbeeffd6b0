// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass). There is
// no Java VM here, so creating one throws, as it does off Android; nothing else can be reached.
using System;

namespace UnityEngine {
    public class AndroidJavaObject : IDisposable {
        internal AndroidJavaObject(string className, bool isClass) {
            throw NoJavaVm(className);
        }

        internal static Exception NoJavaVm(string className) {
            return new Exception("JNI: no Java VM to create " + className + ": AndroidJavaObject works only on Android");
        }

        public void Call(string methodName, params object[] args) {
            throw NoJavaVm(methodName);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) {
            throw NoJavaVm(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) {
            throw NoJavaVm(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName) {
            throw NoJavaVm(fieldName);
        }

        public void Dispose() {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className, true) {
        }
    }
}
