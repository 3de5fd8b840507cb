// The game's two levels, as their scenes would hold them: level 0 the start menu, level 1 the arena.
// Art and sound are blank placeholders named after the field that holds them.
using System.Reflection;
using UnityEngine;

public static class Levels {
	/// <summary>
	/// The order fixes each level's index: StartMenu is 0 and Arena is 1. Those are the numbers
	/// that Engine.Load and Application.LoadLevel take, and LoadLevel by name finds the same
	/// entries.
	/// </summary>
	public static void Register () {
		Engine.levels.Add(("StartMenu", Menu));
		Engine.levels.Add(("Arena", Arena));
	}

	static void Menu () {
		StartMenu menu = Art(new GameObject("StartMenu").AddComponent<StartMenu>());
		// The styles are not null here, because AddComponent fills null public GUIStyle fields, so
		// all three can be given opaque white text.
		foreach (GUIStyle style in new[] { menu._titleStyle, menu._buttonStyle, menu._smallStyle }) {
			style.normal.textColor = new Color(1, 1, 1);
		}
	}

	static void Arena () {
		// Box takes a centre and a size. The floor spans x -11 to 39 with its top at y 0, the
		// walls' inner faces sit at -11 and 39, and the ceiling's underside is at 20, closing a 50
		// by 20 room.
		Box<Collider>("Floor", 14, -0.5f, 50, 1).AddComponent<Tiling>();
		Box<Collider>("Ceiling", 14, 20.5f, 50, 1).AddComponent<Tiling>();
		Box<Collider>("WallLeft", -11.5f, 10, 1, 20).AddComponent<Tiling>();
		Box<Collider>("WallRight", 39.5f, 10, 1, 20).AddComponent<Tiling>();
		for (int team = 0; team < 2; team++) {
			// Team 0's goal is centred at x -9 and team 1's at 37. Each is 4 high and centred at y
			// 2, so it stands on the floor from y 0 to 4.
			GameObject goal = Box<Collider>("Goal" + team, team == 0 ? -9 : 37, 2, 3, 4);
			// As a trigger it stops nothing, and Physics sends OnTriggerEnter rather than
			// OnCollisionEnter when something overlaps it.
			goal.collider.isTrigger = true;
			Art(goal.AddComponent<Goal>())._team = team;
			GameObject spawn = Place(new GameObject("Spawn" + team), team == 0 ? 4 : 24, 1);
			// The tag becomes Spawn0 or Spawn1, so a lookup by tag finds each team's spawn.
			spawn.tag = spawn.name;
			spawn.AddComponent<SpawnPoint>()._team = team;
		}
		Place(new GameObject("SpawnPointBall"), 14, 6);
		Art(new GameObject("Manager").AddComponent<Manager>());
		GameObject ball = Box<Collider>("Ball", 14, 6, 1, 1);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		Art(ball.AddComponent<Ball>());

		// Prefabs live outside the scene
		GameObject hitFx = Prefab<DestroyFX>("HitFx").gameObject, ballHitFx = Prefab<DestroyFX>("BallHitFx").gameObject;
		SpinAttack spin = Prefab<SpinAttack>("SpinAttack");
		spin._hitFx = hitFx;
		spin._ballHitFx = ballHitFx;
		Fireball fireball = Prefab<Fireball>("Fireball");
		fireball._hitFx = hitFx;
		fireball.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		// With a kinematic rigidbody, Physics.Simulate neither drops nor pushes the fireball, yet
		// its overlaps with colliders are still reported.
		fireball.gameObject.AddComponent<Renderer>();
		fireball.gameObject.AddComponent<Collider>();
		fireball.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// Both characters get this one array, so they hold the same prefab objects, in the order
		// spin, sprint, attract, fireball.
		Attack[] attacks = { spin, Prefab<Sprint>("Sprint"), Prefab<Attract>("Attract"), fireball };
		GameObject dieFx = Prefab<DestroyFX>("DieFx").gameObject;
		for (int id = 0; id < 2; id++) {
			// Red starts at x 4 and Blue at 24, the spots of Spawn0 and Spawn1. At height 2
			// centred on y 1, each stands on the floor.
			GameObject player = Box<CharacterController>(id == 0 ? "Red" : "Blue", id == 0 ? 4 : 24, 1, 1, 2);
			player.tag = "Character";
			player.AddComponent<AudioSource>();
			player.AddComponent<ParticleSystem>();
			Character character = Art(player.AddComponent<Character>());
			character._ownerId = id;
			character._attacks = attacks;
			character._dieFx = dieFx;
		}

		// The ball drops onto the breakable block at each round's start
		Breakable breakable = Box<Collider>("Breakable", 14, 3, 2, 1).AddComponent<Breakable>();
		// The block is 1 high and centred at y 3, so its top is at 3.5, below the ball that starts
		// at (14, 6).
		breakable._baseColor = new Color(0.1f, 0.1f, 0.1f);
		breakable.renderer.material.color = breakable._baseColor;
		breakable._hitFx = hitFx;
		Blocker blocker = Box<Collider>("Blocker", 24, 3, 3, 0.5f).AddComponent<Blocker>();
		blocker.minY = 3;
		blocker.maxY = 6;
		GameObject camera = new GameObject("Camera");
		// The camera sits 10 units in front of the z = 0 plane, over the room's middle at x 14.
		camera.transform.position = new Vector3(14, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
	}

	static GameObject Place (GameObject g, float x, float y) {
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	// A seen object with a box collider of its size
	static GameObject Box<T> (string name, float x, float y, float width, float height) where T : Collider, new() {
		// The scale is also the collider's size, since the physics treats each collider as a box
		// of its object's scale. T is Collider or CharacterController.
		GameObject g = Place(new GameObject(name), x, y);
		g.transform.localScale = new Vector3(width, height, 1);
		g.AddComponent<Renderer>();
		g.AddComponent<T>();
		return g;
	}

	// An object kept out of the scene for Instantiate, with its particles
	static T Prefab<T> (string name) where T : Component, new() {
		GameObject g = new GameObject(name);
		// Out of Engine.scene, the object gets no messages and Find cannot reach it. Instantiate
		// puts copies of it, with its field values, into the scene.
		Engine.scene.Remove(g);
		g.AddComponent<ParticleSystem>();
		return Art(g.AddComponent<T>());
	}

	/// <summary>
	/// Each public field of type Texture or AudioClip that is still null gets a blank object named
	/// after the field, with leading underscores trimmed. A field _sfxJump would give a clip named
	/// sfxJump, the name that sounds and draws are recorded under. Fields are read from T, the type
	/// given, not from c's runtime type.
	/// </summary>
	static T Art<T> (T c) where T : Component {
		foreach (FieldInfo f in typeof(T).GetFields()) {
			if (f.GetValue(c) == null && (f.FieldType == typeof(Texture) || f.FieldType == typeof(AudioClip))) {
				Object blank = (Object) System.Activator.CreateInstance(f.FieldType);
				blank.name = f.Name.TrimStart('_');
				f.SetValue(c, blank);
			}
		}
		return c;
	}
}
