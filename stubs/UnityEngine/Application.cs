// Stand-in for the Unity engine: Application, Time, Debug, Screen, Input, SystemInfo and the Android bridge class.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get { return EngineLoop.DataPath; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }
		public static void LoadLevel(string name) { EngineLoop.LoadLater(name, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			var op = new AsyncOperation();
			EngineLoop.LoadLater(levelName, op);
			return op;
		}
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		// A development build when the stand-ins are built in the Debug configuration (the default here).
#if DEBUG
		public static bool isDebugBuild { get { return true; } }
#else
		public static bool isDebugBuild { get { return false; } }
#endif
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	// No touch screen here: no axes, no keys; the tilt is what the start sets (EngineLoop.Tilt).
	public static class Input
	{
		public static Vector3 acceleration { get; internal set; }
		public static bool anyKeyDown { get; internal set; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetMouseButton(int button) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return EngineLoop.DeviceId; } }
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	// Calls the public static methods of the class AndroidJavaPlugin (the Java side's stand-in) whatever class is named.
	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className) { }
		public void Dispose() { }

		static object Call(string methodName, object[] args)
		{
			Type plugin = EngineLoop.FindType("AndroidJavaPlugin");
			MethodInfo m = plugin?.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) { Debug.LogError("AndroidJavaPlugin has no static method " + methodName + " taking " + args.Length + " arguments"); return null; }
			try { return m.Invoke(null, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { object r = Call(methodName, args); return r == null ? default(T) : (T)r; }
	}
}
