// Stand-in for the Unity engine's Java bridge (there is no Android here): each call prints the class,
// the member and the arguments, and hands back a new bridge object named after the call.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        string className;

        AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args) => this.className = Say(className, "new", args);

        static string Say(string className, string member, object[] args)
        {
            Console.WriteLine("Java: " + className + " " + member + "(" + string.Join(", ", args) + ")");
            return className;
        }

        public override string ToString() => className;

        public T GetStatic<T>(string fieldName) => (T)(object)Result(fieldName, new object[0]);
        public void Call(string methodName, params object[] args) => Result(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)(object)Result(methodName, args);

        AndroidJavaObject Result(string member, object[] args) =>
            new AndroidJavaObject { className = Say(className, member, args) + "." + member };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
