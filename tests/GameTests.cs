/*
 * Xunit tests that drive the example scenes frame by frame through Engine.Frame and check
 * positions, velocities, Animator parameters, the loaded scene and the written assets. Each scene
 * test begins with Load. Load registers the builders, queues a scene and runs one frame so that
 * the queued scene is built. That frame also destroys whatever the previous test left, because all
 * engine state is static. Run then repeats 0.1 s frames with the same keys held, and tests move
 * objects or set velocities between runs to stage contacts.
 */
using System.IO;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	private static GameObject Load(string scene) {
		Scenes.Register();
		SceneManager.LoadScene(scene);
		// A zero-length frame builds the queued scene and moves nothing; the new behaviours' Start
		// runs in the following frame.
		Engine.Frame(0);
		return GameObject.Find("Player");
	}

	private static void Run(int frames, params string[] keys) {
		for (int i = 0; i < frames; i++) Engine.Frame(0.1f, keys);
	}

	private static Animator Animator(string name) {
		return GameObject.Find(name).GetComponent<Animator>();
	}

	[Fact]
	public void TownPlayerWalksAtItsSpeedOnBothAxesAndTurns() {
		GameObject player = Load("mainScene1");
		Vector3 start = player.transform.position;
		Run(6, "d", "w");
		Assert.Equal(start.x + 1, player.transform.position.x, 3);
		Assert.Equal(start.y + 1, player.transform.position.y, 3);
		Assert.Equal(2, Animator("Player").GetFloat("speed"));
		Run(1, "a");
		Assert.Equal(-1, player.transform.localScale.x);
	}

	[Theory]
	[InlineData("mainScene1")]
	[InlineData("Arena")]
	public void SpaceAttacksInItsFrameOnlyOncePerCooldown(string scene) {
		Load(scene);
		Run(1);
		Run(1, "space");
		Assert.True(Animator("Player").GetBool("attack"));
		Run(1);
		Assert.False(Animator("Player").GetBool("attack"));
		// GetKeyDown is true only in a frame whose keys the previous frame lacked, so this press
		// counts as new and only the cooldown can refuse it.
		Run(1, "space");
		Assert.False(Animator("Player").GetBool("attack"));
		Run(9);
		Run(1, "space");
		Assert.True(Animator("Player").GetBool("attack"));
	}

	[Theory]
	[InlineData("mainScene1")]
	[InlineData("Arena")]
	public void BlockStopsThePlayerUntilEIsReleased(string scene) {
		GameObject player = Load(scene);
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Run(2, "d");
		Run(1, "d", "e");
		Assert.True(Animator("Player").GetBool("block"));
		float x = player.transform.position.x;
		Run(3, "d", "e");
		Assert.Equal(x, player.transform.position.x);
		Run(2, "d");
		Assert.False(Animator("Player").GetBool("block"));
		Assert.Equal(2, body.velocity.x);
	}

	[Fact]
	public void ArenaWalkKeepsTheFallAndJumpsOncePerLanding() {
		GameObject player = Load("Arena");
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Run(1, "w");
		Run(1, "d");
		Assert.Equal(2, body.velocity.x);
		Assert.Equal(-2 * 0.981f, body.velocity.y, 3);
		Run(10);
		Run(1, "w");
		Assert.Equal(6, body.velocity.y, 3);
		Run(1);
		Run(1, "w");
		Assert.True(body.velocity.y < 5);
		WeaponStats[] weapons = player.GetComponent<ArenaCombatControl>().weapons;
		Assert.Equal(4, weapons[3].attackSpeed);
		Assert.Equal(10, weapons[5].damageMax);
	}

	[Fact]
	public void CameraSizesToTheScreenAndClosesATenthOfTheGap() {
		GameObject player = Load("mainScene1");
		Transform camera = GameObject.Find("Main Camera").transform;
		Vector3 from = camera.position, to = player.transform.position;
		Run(1);
		Assert.Equal(5.4, camera.GetComponent<Camera>().orthographicSize, 3);
		Assert.Equal(from.x + (to.x - from.x) * 0.1, camera.position.x, 3);
		Assert.Equal(from.y + (to.y + 0.08 - from.y) * 0.1, camera.position.y, 3);
	}

	[Fact]
	public void FInsideADoorLoadsItsSceneAtTheSpawnPointOfItsTag() {
		GameObject player = Load("mainScene1");
		// At y 1.5 the player is 1.5 below the Arena door at (4, 3), beyond the 1 that two unit
		// boxes need to overlap, so F does nothing until walking up closes the gap.
		player.transform.position = new Vector3(4, 1.5f, 0);
		Run(1, "f");
		Assert.Equal("mainScene1", SceneManager.loadedScene);
		Run(6, "w");
		Run(1, "f");
		Assert.Equal("Arena", SceneManager.loadedScene);
		Assert.Equal(4, GameObject.Find("Player").transform.position.x);
	}

	[Fact]
	public void FLeavesTheShopForTheTown() {
		Load("Blacksmith");
		Run(1);
		Run(1, "f");
		Assert.Equal("mainScene1", SceneManager.loadedScene);
	}

	// Left of the enemy the player's sword hits it; right of it, the enemy's sword hits the player.
	[Theory]
	[InlineData(-1.2f, "Arena")]
	[InlineData(1.2f, "mainScene1")]
	public void TenSwordHitsKillTheEnemyOrSendThePlayerToTheTownButADoorCostsNothing(float side, string scene) {
		GameObject player = Load("Arena"), enemy = GameObject.Find("Enemy");
		// Engine.Send checks a behaviour before calling it, so the destroyed EnemyAI gets no more
		// messages.
		Object.Destroy(enemy.GetComponent<EnemyAI>());
		// With identity rotation the enemy's sword sits 0.75 to its right: an enemy at x = -2 has
		// it at -1.25, which a player at side 1.2 (x = -0.8) overlaps and a player at -3.2 does
		// not.
		enemy.transform.rotation = new Quaternion(0, 0, 0, 1);
		Vector3 hit = enemy.transform.position + new Vector3(side, 0, 0);
		Touch(player, hit, 9);
		Touch(player, new Vector3(8, 0, 0), 10);
		Assert.Equal("Arena", SceneManager.loadedScene);
		Assert.True(GameObject.Find("Enemy"));
		Touch(player, hit, 1);
		Assert.Equal(scene, SceneManager.loadedScene);
		// GameObject.Find skips destroyed objects, and destroying a GameObject also destroys every
		// object parented to its Transform.
		Assert.False(GameObject.Find("Enemy sword"));
	}

	private static void Touch(GameObject player, Vector3 at, int times) {
		// Stepping 3 away for a frame drops the pair from Engine.touching, so each return is a new
		// OnTriggerEnter2D rather than a stay.
		for (int i = 0; i < times; i++) {
			player.transform.position = at + new Vector3(3, 0, 0);
			Run(1);
			player.transform.position = at;
			Run(1);
		}
	}

	[Fact]
	public void EnemyWalksToThePlayerFacingItAndAttacksInRangeUnlessSpaceIsPressed() {
		GameObject player = Load("Arena"), enemy = GameObject.Find("Enemy");
		player.transform.position = new Vector3(3, 0, 0);
		Run(1);
		float x = enemy.transform.position.x;
		Run(1);
		Assert.Equal(x + 0.1, enemy.transform.position.x, 3);
		Assert.True(Animator("Enemy").GetBool("speed"));
		Assert.Equal(0, enemy.transform.rotation.eulerAngles.y);
		player.transform.position = new Vector3(-6, 0, 0);
		Run(2);
		// Physics rotates the child's 0.75 offset by the parent's rotation, so facing left puts
		// the sword on the enemy's left, inside this range.
		Assert.InRange(GameObject.Find("Enemy sword").transform.position.x - enemy.transform.position.x, -0.9, -0.6);
		player.transform.position = enemy.transform.position + new Vector3(1, 0, 0);
		Run(1, "space");
		Assert.False(Animator("Enemy").GetBool("attack"));
		enemy.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		player.transform.position = enemy.transform.position + new Vector3(1, 0, 0);
		Run(1);
		Assert.True(Animator("Enemy").GetBool("attack"));
		Assert.Equal(0, enemy.GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void NewWeaponMenuItemWritesAndSelectsAnAssetBesideTheLastOne() {
		// A folder left from an earlier run would change the names, as GenerateUniqueAssetPath
		// also skips paths that exist on disk.
		if (Directory.Exists("Assets")) Directory.Delete("Assets", true);
		Assert.True(EditorApplication.ExecuteMenuItem("Assets/Create/New Weapon"));
		Object first = Selection.activeObject;
		Assert.True(EditorApplication.ExecuteMenuItem("Assets/Create/New Weapon"));
		WeaponStats weapon = Assert.IsType<WeaponStats>(Selection.activeObject);
		// The first asset keeps Assets/NewWeapon.asset in the static map, so the second gets " 1"
		// put before the extension.
		Assert.Equal("NewWeapon 1", weapon.name);
		Assert.Equal("Assets/NewWeapon.asset", AssetDatabase.GetAssetPath(first));
		Assert.Contains("\"damageMax\"", File.ReadAllText("Assets/NewWeapon 1.asset"));
	}

	[Fact]
	public void DecisionTreeAttachesOnlyTheSideChosenNowAndSearchRunsTheLeafReached() {
		bool attacking = true, inRange = true;
		string ran = "";
		DecisionTree root = new DecisionTree(), branch = new DecisionTree(), run = new DecisionTree(), walk = new DecisionTree();
		run.setAction(() => ran += "run ");
		run.setAction(() => ran += "again ");
		walk.setAction(() => ran += "walk ");
		branch.setDecision(() => attacking);
		branch.setLeft(run);
		branch.setRight(walk);
		// setRight is expected to attach nothing while the decision chooses the left side.
		Assert.Null(branch.rightLeaf);
		root.setDecision(() => inRange);
		root.setLeft(branch);
		root.setRight(walk);
		Assert.Null(root.rightLeaf);
		// With both decisions true the search reaches run, whose two actions give "run again ";
		// after inRange turns false and setRight is called again, the second search reaches walk.
		root.search(root);
		inRange = false;
		root.setRight(walk);
		root.search(root);
		Assert.Same(branch, root.leftLeaf);
		Assert.Equal("run again walk ", ran);
	}
}
