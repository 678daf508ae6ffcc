// Stand-in for the Unity engine: Application, PlayerPrefs kept in a file, Resources read from
// the build's Resources folder, Debug, Social (sign-in and leaderboards) and the Android bridge
// (AndroidJavaClass/AndroidJavaObject, answering as a phone would).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// The platform follows whether the host has sent touches, Android if so and LinuxPlayer
		/// otherwise, unlike Unity, where it names the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => Input.usingTouch ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath {
			get {
				string path = System.Environment.GetEnvironmentVariable ("GAME_DATA_PATH");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData), "game-data");
				Directory.CreateDirectory (path);
				return path;
			}
		}
		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) => Host.Print ("OpenURL " + url);
		// Written at the frame's end.
		public static void CaptureScreenshot (string filename) => Host.screenshots.Add (Path.Combine (persistentDataPath, filename));
	}

	public static class PlayerPrefs {
		internal static string loadedFrom;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				string file = Path.Combine (Application.persistentDataPath, "prefs.json");
				if (loadedFrom != file) {
					values = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();
					loadedFrom = file;
				}
				return values;
			}
		}
		static void Save () => File.WriteAllText (loadedFrom, JsonSerializer.Serialize (values));

		public static int GetInt (string key, int defaultValue = 0) => Values.TryGetValue ("i:" + key, out string v) ? int.Parse (v) : defaultValue;
		/// <summary>
		/// Every Set writes the whole file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt (string key, int value) { Values["i:" + key] = value.ToString (); Save (); }
		public static string GetString (string key, string defaultValue = "") => Values.TryGetValue ("s:" + key, out string v) ? v : defaultValue;
		public static void SetString (string key, string value) { Values["s:" + key] = value; Save (); }
	}

	public static class Resources {
		static readonly Dictionary<(System.Type, string), Object> loaded = new Dictionary<(System.Type, string), Object> ();
		static string Root => Path.Combine (System.AppContext.BaseDirectory, "Resources");

		// The file's name without its extension is the asset's; null when there is none.
		public static T Load<T> (string path) where T : Object {
			if (loaded.TryGetValue ((typeof (T), path), out Object o)) return (T)o;
			string dir = Path.Combine (Root, Path.GetDirectoryName (path));
			if (!Directory.Exists (dir) || !Directory.EnumerateFiles (dir).Any (f => Path.GetFileNameWithoutExtension (f) == Path.GetFileName (path)))
				return null;
			// The asset is an empty instance carrying only its name, and the file is never read,
			// unlike Unity, which loads the asset's data.
			var asset = (T)System.Activator.CreateInstance (typeof (T), true);
			asset.name = Path.GetFileName (path);
			loaded[(typeof (T), path)] = asset;
			return asset;
		}

		// In natural number order, as a sliced sheet lists its sprites.
		public static T[] LoadAll<T> (string path) where T : Object =>
			Directory.EnumerateFiles (Path.Combine (Root, path)).Select (Path.GetFileNameWithoutExtension)
				.OrderBy (n => Regex.Replace (n, @"\d+", m => m.Value.PadLeft (10, '0')))
				.Select (n => Load<T> (path + "/" + n)).ToArray ();
	}

	public static class Debug {
		public static void Log (object message) => Host.Print (message?.ToString ());
	}

	public static class Social {
		public static ILocalUser localUser { get; } = new LocalUser ();
		public static void ReportScore (long score, string board, System.Action<bool> callback) {
			Host.Print ("ReportScore " + score + " " + board);
			// Reporting always succeeds and calls back at once, unlike Unity, where the platform's
			// leaderboard service decides the result.
			callback (true);
		}
		public static void ShowLeaderboardUI () => Host.Print ("ShowLeaderboardUI");

		class LocalUser : ILocalUser {
			public void Authenticate (System.Action<bool> callback) {
				Host.Print ("Authenticate");
				callback (true);
			}
		}
	}

	public class AndroidJavaObject {
		readonly string className;
		readonly object[] args;
		readonly List<string> calls = new List<string> ();

		public AndroidJavaObject (string className, params object[] args) {
			this.className = className;
			this.args = args;
		}

		public override string ToString () => args.Length == 0 ? className : string.Join (" ", args);

		// Android's own constants, by name.
		public T GetStatic<T> (string fieldName) => As<T> (fieldName switch {
			"ACTION_SEND" => "android.intent.action.SEND",
			"EXTRA_STREAM" => "android.intent.extra.STREAM",
			"EXTRA_TEXT" => "android.intent.extra.TEXT",
			"EXTRA_SUBJECT" => "android.intent.extra.SUBJECT",
			"UI_MODE_SERVICE" => "uimode",
			"UI_MODE_TYPE_TELEVISION" => 4,
			"currentActivity" => new AndroidJavaObject ("android.app.Activity"),
			_ => null
		});

		public T CallStatic<T> (string methodName, params object[] args) => As<T> (new AndroidJavaObject (className, args));

		public void Call (string methodName, params object[] args) {
			calls.Add (methodName + "(" + string.Join (", ", args) + ")");
			if (methodName == "startActivity") Host.Print ("startActivity " + string.Join ("; ", ((AndroidJavaObject)args[0]).calls));
		}

		// A phone: getCurrentModeType answers 1 (normal); builder calls answer the object itself.
		public T Call<T> (string methodName, params object[] args) {
			Call (methodName, args);
			return As<T> (methodName switch {
				"getCurrentModeType" => 1,
				"getSystemService" => new AndroidJavaObject ("android.app.UiModeManager"),
				_ => this
			});
		}

		static T As<T> (object value) => value is T t ? t
			: typeof (T) == typeof (AndroidJavaObject) ? (T)(object)new AndroidJavaObject ("java.lang.Object", value) : default;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) { }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate (System.Action<bool> callback);
	}
}
