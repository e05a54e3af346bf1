// The host's part: builds each scene's objects in code as Unity's scenes would hold them (no scene
// files, no art), runs a frame of 0.1 s for each line of typed keys and prints what happened.
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes {
	/// <summary>
	/// Only stores builders: nothing is built until SceneManager.LoadScene queues a name and the
	/// end of the next Engine.Frame destroys every object and runs that builder.
	/// </summary>
	public static void Register() {
		Add("mainScene1", () => {
			GameObject player = TownPlayer();
			Follow(player);
			Door("Church", -4, 3, "Church", player);
			Door("Blacksmith", 0, 3, "Blacksmith", player);
			Door("Arena", 4, 3, "Arena", player);
		});
		Add("Church", () => Door("Church", -4, 3, "mainScene1", TownPlayer()));
		Add("Blacksmith", () => {
			TownPlayer();
			// The shop gets no collider and no door; its ShopMenu holds the scene to return to.
			Make("Shop", 0, 3).AddComponent<ShopMenu>().sceneName = "mainScene1";
		});
		Add("Arena", () => {
			// Unlike TownPlayer this body keeps gravityScale 1, so it falls until Engine's Land
			// stops it on the ground.
			GameObject player = Body("Player", 0, 0);
			player.tag = "Player";
			ArenaCombatControl control = player.AddComponent<ArenaCombatControl>();
			SetSpeed(control);
			control.weapons = Weapons(6);
			player.AddComponent<Collisions>();
			Sword(player);
			GameObject enemy = Body("Enemy", -2, 0);
			enemy.AddComponent<EnemyAI>();
			enemy.AddComponent<Collisions>();
			Sword(enemy);
			// Solid and with no Rigidbody2D, as Land requires: a falling 1-high body stops at y =
			// -1 + (1 + 1) / 2 = 0.
			GameObject ground = Box(Make("Ground", 0, -1), false);
			ground.tag = "ground";
			ground.transform.localScale = new Vector3(30, 1, 1);
			Follow(player);
			Door("Arena", 8, 0, "mainScene1", player);
		});
	}

	/// <summary>
	/// Registering a name again replaces its builder; the wrapper prints the load before building.
	/// </summary>
	private static void Add(string name, System.Action build) {
		SceneManager.builders[name] = () => {
			System.Console.WriteLine("Loaded scene " + name);
			build();
		};
	}

	private static GameObject Make(string name, float x, float y) {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, 0);
		return gameObject;
	}

	private static GameObject Box(GameObject gameObject, bool trigger) {
		gameObject.AddComponent<Collider2D>().isTrigger = trigger;
		return gameObject;
	}

	private static GameObject Body(string name, float x, float y) {
		GameObject body = Box(Make(name, x, y), false);
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<Animator>();
		return body;
	}

	// A weapon's trigger in front of its holder, as a child that turns with it.
	private static void Sword(GameObject holder) {
		// Engine.Physics places the child at its holder's position plus this 0.75, scaled and
		// rotated by the holder: an unturned holder at x = -2 has its sword at -1.25.
		GameObject sword = Box(Make(holder.name + " sword", 0.75f, 0), true);
		sword.tag = "Weapon";
		sword.transform.SetParent(holder.transform, false);
	}

	private static GameObject TownPlayer() {
		GameObject player = Body("Player", 0, 0);
		player.tag = "Player";
		player.GetComponent<Rigidbody2D>().gravityScale = 0;
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		SetSpeed(movement);
		movement.weapons = Weapons(1);
		return player;
	}

	private static void Follow(GameObject player) {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraMovement>().follow = player.transform;
	}

	// The three spawn points stand one in front of each town door.
	private static void Door(string tag, float x, float y, string sceneName, GameObject player) {
		GameObject door = Box(Make(tag + " door", x, y), true);
		door.tag = tag;
		EnterDoor enter = door.AddComponent<EnterDoor>();
		enter.sceneName = sceneName;
		enter.player = player;
		// Each door adds three new spawn points at y 1.5, so the town with its three doors holds
		// nine.
		enter.spawnPoint = new[] { -4f, 0, 4 }.Select(spawnX => Make("Spawn point", spawnX, 1.5f).transform).ToArray();
	}

	// Private [SerializeField] speed, set as Unity's serializer does.
	private static void SetSpeed(MonoBehaviour controller) {
		// A private field declared on a base class is not found; with no match GetField gives null
		// and SetValue throws.
		controller.GetType().GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, 2f);
	}

	private static WeaponStats[] Weapons(int count) {
		return Enumerable.Range(0, count).Select(i => ScriptableObject.CreateInstance<WeaponStats>()).ToArray();
	}
}

public static class Program {
	public static void Main(string[] args) {
		// Called as "menu <path>": runs that menu item, prints the selected object with the text
		// of the file at its asset path, and loads no scene.
		if (args.Length > 1 && args[0] == "menu") {
			if (!EditorApplication.ExecuteMenuItem(args[1])) System.Console.WriteLine("No menu item " + args[1]);
			Object selected = Selection.activeObject;
			string path = AssetDatabase.GetAssetPath(selected);
			if (selected) System.Console.WriteLine(selected.GetType().Name + " " + selected.name + " in " + path + ": " + System.IO.File.ReadAllText(path));
			return;
		}
		Scenes.Register();
		// LoadScene only queues the scene, so this first frame builds it at its end and prints the
		// new objects before any Start has run.
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "mainScene1");
		Frame();
		string line;
		while ((line = System.Console.ReadLine()) != null) {
			string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			int count = 1;
			// A leading number repeats the line: "3 d w" runs three frames holding d and w, "5"
			// runs five with no key, and "d w" or an empty line runs one.
			bool counted = words.Length > 0 && int.TryParse(words[0], out count);
			string[] keys = words.Skip(counted ? 1 : 0).ToArray();
			for (int i = 0; i < (counted ? count : 1); i++) {
				Frame(keys);
			}
		}
	}

	private static void Frame(params string[] keys) {
		Engine.Frame(0.1f, keys);
		// Lists objects with a Rigidbody2D or a Camera; a camera has no Animator and prints
		// nothing after its position.
		foreach (GameObject shown in Object.FindObjectsOfType<Component>().Where(c => c is Rigidbody2D || c is Camera).Select(c => c.gameObject)) {
			System.Console.WriteLine(string.Format("{0} ({1:0.00}, {2:0.00}) {3}", shown.name, shown.transform.position.x, shown.transform.position.y, shown.GetComponent<Animator>()));
		}
	}
}
