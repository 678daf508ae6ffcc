using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Loads a scene through the start's own registration, from empty saved values in a fresh data
/// folder, with the scripts' static fields back at their first values; then reads what a player
/// would see.
/// </summary>
static class Play {
	static Dictionary<FieldInfo, object> firstValues;

	public static void Load (string scene, Action before = null) {
		var fields = typeof (ObjectSpawner).Assembly.GetTypes ().Where (t => !t.ContainsGenericParameters)
			.SelectMany (t => { RuntimeHelpers.RunClassConstructor (t.TypeHandle); return t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly); })
			.Where (f => !f.IsLiteral && !f.IsInitOnly);
		firstValues ??= fields.ToDictionary (f => f, f => f.GetValue (null));
		foreach (var f in firstValues) f.Key.SetValue (null, f.Value);
		Environment.SetEnvironmentVariable ("GAME_DATA_PATH", Directory.CreateTempSubdirectory ().FullName);
		Host.Reset ();
		UnityEngine.Random.InitState (7);
		Scenes.Register ();
		before?.Invoke ();
		Host.LoadScene (scene);
		Host.Frame ();
	}

	// Any path, inactive objects included.
	public static Transform At (string path) {
		string[] parts = path.TrimStart ('/').Split ('/', 2);
		Transform root = GameObject.Find ("/" + parts[0]).transform;
		return parts.Length == 1 ? root : root.Find (parts[1]);
	}

	public static bool Active (string path) => At (path).gameObject.activeInHierarchy;
	public static string Text (string path) => At (path).GetComponent<Text> ().text;
	public static void Click (string path) => Assert.True (Host.Click (path), "no active button at " + path);

	public static string Encode (int value) => Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (value.ToString ()));
	public static void SaveGems (int gems) => PlayerPrefs.SetString ("dr_prefs_vgm", Encode (gems));
	public static string SavedGems => PlayerPrefs.GetString ("dr_prefs_vgm", "");

	// Sounds started since the last call.
	public static List<string> Sounds () {
		var heard = Host.Sounds.ToList ();
		Host.Sounds.Clear ();
		return heard;
	}

	public static GameObject Drone => GameObject.Find ("/drone");
	public static ObjectSpawner Spawner => GameObject.Find ("/spawner").GetComponent<ObjectSpawner> ();

	// Puts the drone there with that velocity, then runs one physics step.
	public static void Fly (Vector3 position, Vector3 velocity) {
		Drone.transform.position = position;
		Drone.GetComponent<Rigidbody> ().velocity = velocity;
		Host.Wait (0.1f);
	}

	public static GameObject Spawn (GameObject prefab, Vector3 position) => UnityEngine.Object.Instantiate (prefab, position, Quaternion.identity);

	// A normal or pro game playing (past its 0.6 s start) with the tutorial closed.
	public static void Game (string scene = "dr01", Action before = null) {
		Load (scene, before);
		Host.Wait (0.7f);
		Click ("/Canvas/tutorial_panel");
		Sounds ();
	}
}
