// Stand-in for Unity (UnityEngine): the Java bridge exists for the code to compile. There is no Java VM on
// this platform, so, as in Unity off Android, creating a Java object throws; the code's own platform checks
// (and its catch blocks) keep it from being reached.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw NoJava(className); }
		protected AndroidJavaObject(string className, bool isClass) { throw NoJava(className); }

		internal static Exception NoJava(string className)
		{
			return new PlatformNotSupportedException("No Java VM: cannot create " + className + " on this platform.");
		}

		public void Call(string methodName, params object[] args) { throw NoJava(methodName); }
		public T Call<T>(string methodName, params object[] args) { throw NoJava(methodName); }
		public void CallStatic(string methodName, params object[] args) { throw NoJava(methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(methodName); }
		public T GetStatic<T>(string fieldName) { throw NoJava(fieldName); }
		// No Java reference is ever held, so there is none to release.
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
