// A plain stand-in for the Unity editor, not Unity itself: only the members the game's scripts call,
// and EditorApplication.ExecuteMenuItem, which runs a menu item as the editor's menu does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Object = UnityEngine.Object;

namespace UnityEditor {
	[AttributeUsage(AttributeTargets.Method)]
	public class MenuItem : Attribute {
		public string path;

		public MenuItem(string itemName) {
			path = itemName;
		}
	}

	public static class AssetDatabase {
		private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void CreateAsset(Object asset, string path) {
			asset.name = Path.GetFileNameWithoutExtension(path);
			assets[path] = asset;
		}
		// Unity's form: a number is put after the name until no asset or file has the path.
		public static string GenerateUniqueAssetPath(string path) {
			string unique = path;
			for (int i = 1; assets.ContainsKey(unique) || File.Exists(unique); i++) unique = Path.ChangeExtension(path, null) + " " + i + Path.GetExtension(path);
			return unique;
		}
		public static string GetAssetPath(Object asset) {
			return assets.FirstOrDefault(a => a.Value == asset).Key;
		}
		// Each kept asset is written to its path under the working directory, its public fields as JSON.
		public static void SaveAssets() {
			foreach (KeyValuePair<string, Object> asset in assets) {
				Directory.CreateDirectory(Path.GetDirectoryName(asset.Key));
				File.WriteAllText(asset.Key, JsonSerializer.Serialize(asset.Value, asset.Value.GetType(), new JsonSerializerOptions { IncludeFields = true }));
			}
		}
	}

	public static class EditorUtility {
		// There is no project window: nothing to do.
		public static void FocusProjectWindow() {}
	}

	public static class Selection {
		public static Object activeObject;
	}

	public static class EditorApplication {
		/// <summary>
		/// Runs the static method of the game's scripts (Unity's Assembly-CSharp) whose [MenuItem] has this path.
		/// </summary>
		public static bool ExecuteMenuItem(string menuItemPath) {
			MethodInfo item = Assembly.Load("Assembly-CSharp").GetTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(m => m.GetCustomAttribute<MenuItem>()?.path == menuItemPath);
			item?.Invoke(null, null);
			return item != null;
		}
	}
}
