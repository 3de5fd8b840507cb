// One short test a job of shared/JOBS.md, then the rules they rest on: the example's levels, keys held
// through Input, frames stepped, and what the game drew, played or moved.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	static Play () {
		// Registering once, in the static constructor, keeps one Engine.levels entry per level
		// however many tests run. The tests share the engine's static state, so the assembly runs
		// them one at a time.
		Levels.Register();
	}

	// The arena once its countdown is over, its sounds so far forgotten
	public static void Arena () {
		Load(1);
		// 151 frames of 0.02 s make 3.02 s, the first frame after the three 50-frame counts that
		// RoundStartsWithACountdownThatLocksTheKeys steps through.
		Frames(151);
		Engine.sounds.Clear();
	}

	public static void Load (int level) {
		Engine.Load(level);
		// Engine.Load leaves Engine.sounds as it was, so this clear makes Played count from the
		// load.
		Engine.sounds.Clear();
	}

	/// <summary>
	/// The same keys are held in every frame, so GetButtonDown is true only on the first one. A
	/// second press needs a frame without the key in between, which the tests' bare Frames(1) calls
	/// give.
	/// </summary>
	public static void Frames (int count, params string[] keys) {
		for (int i = 0; i < count; i++) {
			Engine.Step(keys);
		}
	}

	/// <summary>
	/// Only objects not destroyed are found, the first in scene order.
	/// </summary>
	public static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	public static void Put (string name, float x, float y) {
		Find(name).transform.position = new Vector3(x, y, 0);
	}

	public static string Look (string name) {
		return Find(name).renderer.material.mainTexture.name;
	}

	public static int Played (string clip) {
		return Engine.sounds.Count(s => s.clip == clip);
	}

	/// <summary>
	/// This is a prefix match, so "GET READY" matches any count.
	/// </summary>
	public static bool Shown (string text) {
		return Engine.draws.Any(d => d.text != null && d.text.StartsWith(text));
	}

	// Each rect the texture was drawn in, player 0's first
	public static List<Rect> Drawn (string texture) {
		return Engine.draws.Where(d => d.texture && d.texture.name == texture).Select(d => d.rect).ToList();
	}

	public static Vector3 Position (string name) {
		return Find(name).transform.position;
	}
}

public class Jobs {
	[Fact]
	public void StartMenuShowsTheControlsThenLoadsTheArena () {
		Play.Load(0);
		Play.Frames(1);
		Assert.True(Play.Shown("press any key to play"));
		Assert.Equal(new Rect(100, 0, 600, 450), Play.Drawn("bg").Single());
		Play.Frames(1, "space");
		Assert.Equal(1, Play.Played("sfxSelect"));
		Play.Frames(16);
		Assert.Single(Play.Drawn("bg2"));
		Assert.True(Play.Shown("Keyboard Player 1:") && Play.Shown("Keyboard Player 2:"));
		Play.Frames(1, "space");
		Play.Frames(16);
		Assert.NotNull(Play.Find("Manager"));
	}

	[Fact]
	public void RoundStartsWithACountdownThatLocksTheKeys () {
		Play.Load(1);
		Play.Frames(1, "d");
		// One frame of gravity lowers the ball by 9.81 × 0.02 × 0.02 ≈ 0.004, so y still rounds to
		// 6 at one decimal. The held d has moved no one.
		Assert.Equal(14, Play.Position("Ball").x);
		Assert.Equal(6, Play.Position("Ball").y, 1);
		Assert.False(Play.Find("Red").renderer.enabled);
		Assert.True(Play.Shown("GET READY - 3"));
		// Red's score label is drawn in red at x 99 and Blue's in blue at 649.
		Assert.Contains(("0", (Texture) null, new Color(1, 0, 0), new Rect(99, 0, 50, 50)), Engine.draws);
		Assert.Contains(("0", (Texture) null, new Color(0, 0, 1), new Rect(649, 0, 50, 50)), Engine.draws);
		Play.Frames(50, "d");
		Assert.True(Play.Find("Red").renderer.enabled);
		Assert.True(Play.Shown("GET READY - 2"));
		Play.Frames(50, "d");
		Assert.True(Play.Shown("GET READY - 1"));
		Play.Frames(50, "d");
		Assert.False(Play.Shown("GET READY"));
		// After 151 frames of d, Red is still at its spawn, so the keys stay locked for the whole
		// countdown.
		Assert.Equal(new Vector3(4, 1, 0), Play.Position("Red"));
	}

	[Fact]
	public void MovingWalksJumpsTwiceAndLands () {
		Play.Arena();
		Play.Frames(50, "d");
		// 50 frames make 1 s, so Red walked about 7 units from x 4.
		Assert.Equal(11, Play.Position("Red").x, 1);
		Assert.Equal(-1, Play.Find("Red").transform.localScale.x);
		Play.Frames(1, "b");
		Assert.Equal("texJump", Play.Look("Red"));
		Play.Frames(10);
		Assert.True(Play.Position("Red").y > 2);
		Play.Frames(1, "b");
		Assert.True(Play.Find("Red").GetComponent<ParticleSystem>().isPlaying);
		// The empty frame releases b, so the next b counts as a new press.
		Play.Frames(1);
		Play.Frames(1, "b");
		Assert.Equal(2, Play.Played("sfxJump"));
		// 150 frames (3 s) let Red fall back to y 1 on the floor, after which a jump plays its
		// sound again.
		Play.Frames(150);
		Assert.Equal(1, Play.Position("Red").y, 2);
		Assert.Equal("texDefault", Play.Look("Red"));
		Play.Frames(1, "b");
		Assert.Equal(3, Play.Played("sfxJump"));
	}

	[Fact]
	public void SpinHurtsStunsAndPushes () {
		Play.Arena();
		// Blue stands 1.2 to Red's right and the ball 1.1 to its left.
		Play.Put("Blue", 5.2f, 1);
		Play.Put("Ball", 2.9f, 1.2f);
		Play.Frames(1, "b");
		Play.Frames(1, "n");
		Play.Frames(1);
		Assert.Equal(1, Play.Played("sfxJab"));
		Assert.Equal("texSpinAttack", Play.Look("Red"));
		// Drawn("meterHp")[1] is Blue's bar, mirrored so its full width is -124; 0.85 of it is
		// left after the spin.
		Assert.Equal(-124 * 0.85f, Play.Drawn("meterHp")[1].width, 3);
		Assert.Equal(1, Play.Played("sfxDamaged"));
		Assert.Equal(1, Play.Played("sfxBounce"));
		Assert.Equal(2, Play.Find("Ball").rigidbody.velocity.x, 3);
		Assert.Equal(0, Play.Find("Ball").rigidbody.velocity.y);
		Assert.NotNull(Play.Find("HitFx"));
		Assert.NotNull(Play.Find("BallHitFx"));
		Play.Frames(20, "left");
		Assert.True(Play.Position("Blue").x > 5.5f);
		Assert.Equal("texJump", Play.Look("Red"));
	}

	[Fact]
	public void SprintDashesLevelThenRefills () {
		Play.Arena();
		Play.Put("Ball", 30, 0.5f);
		Play.Frames(1, "h");
		Assert.Equal(1, Play.Played("sfxCharge"));
		Assert.Equal("texSprint", Play.Look("Red"));
		Assert.NotNull(Play.Find("Sprint"));
		Assert.Equal(0, Play.Drawn("meterSprint")[0].width);
		Play.Frames(25, "h");
		// The expected x is 4 + 3.5 + 6.6 = 14.1, checked to whole units only.
		Assert.Equal(4 + 7 * 0.5f + 15 * 0.44f, Play.Position("Red").x, 0);
		Assert.Equal(1, Play.Position("Red").y, 3);
		Play.Frames(13);
		Assert.Null(Play.Find("Sprint"));
		Assert.Equal("texDefault", Play.Look("Red"));
		// The first frame of each call is a fresh press of h. At 40 frames after the dash the
		// sprint is still refilling, and by the press at frame 145 it dashes again.
		Play.Frames(105, "h");
		Assert.Equal(1, Play.Played("sfxCharge"));
		Play.Frames(10, "h");
		Assert.Equal(2, Play.Played("sfxCharge"));
	}

	[Fact]
	public void AttractPullsTheBallAndPushesACharacter () {
		Play.Arena();
		Play.Put("Ball", 7, 0.5f);
		Play.Put("Blue", 1, 1);
		Play.Frames(1, "b");
		Play.Frames(1, "m");
		Play.Frames(1);
		Assert.Equal(1, Play.Played("sfxAttract"));
		Assert.Equal("texAttract", Play.Look("Red"));
		Play.Frames(14);
		Assert.True(Play.Find("Ball").rigidbody.velocity.x < -0.5f);
		Assert.True(Play.Position("Blue").x > 2);
		Play.Frames(1, "m");
		Assert.Equal(1, Play.Played("sfxAttract"));
		Play.Frames(20);
		Assert.NotNull(Play.Find("Attract"));
		Play.Frames(20);
		Assert.Null(Play.Find("Attract"));
	}

	[Fact]
	public void FireballFliesAndHitsOnce () {
		Play.Arena();
		Play.Put("Blue", 8, 1);
		Play.Frames(1, "g");
		Assert.Equal(1, Play.Played("sfxFireballShoot"));
		// The fireball starts 1 unit ahead of Red, who stands at x 4.
		Assert.Equal(new Vector3(5, 1, 0), Play.Position("Fireball"));
		Assert.Equal(0, Play.Drawn("meterFireball")[0].width);
		Play.Frames(5);
		// 5 frames make 0.1 s, so the fireball covers 14 units a second.
		Assert.Equal(5 + 14 * 0.1f, Play.Position("Fireball").x, 3);
		Play.Frames(10);
		Assert.Null(Play.Find("Fireball"));
		Assert.Equal(1, Play.Played("sfxHit"));
		Assert.NotNull(Play.Find("HitFx"));
		// 0.75 of Blue's bar is left after the fireball.
		Assert.Equal(-124 * 0.75f, Play.Drawn("meterHp")[1].width, 3);
		Assert.True(Play.Position("Blue").x > 8.5f);
		Play.Frames(140);
		// 155 frames after the shot, the fireball meter is back at its full 84.
		Assert.Equal(84, Play.Drawn("meterFireball")[0].width, 3);
	}

	[Fact]
	public void DeathHidesTheCharacterThenRespawnsIt () {
		Play.Arena();
		// Each cycle is 20 frames: Blue is put back before and after the spin frame, then right is
		// held for 19. At the 0.15 a spin that SpinHurtsStunsAndPushes saw, seven spins take 1.05
		// of Blue's health.
		for (int spin = 0; spin < 7; spin++) {
			Play.Put("Blue", 5.2f, 1);
			Play.Frames(1, "n");
			Play.Put("Blue", 5.2f, 1);
			Play.Frames(19, "right");
		}
		Assert.Equal(1, Play.Played("sfxDeath"));
		Assert.NotNull(Play.Find("DieFx"));
		Assert.False(Play.Find("Blue").renderer.enabled);
		Assert.False(Play.Find("Blue").collider.enabled);
		// 140 frames (2.8 s) later, Blue is back at Spawn1's (24, 1), facing its starting way,
		// with a full bar.
		Play.Frames(140);
		Assert.Equal(new Vector3(24, 1, 0), Play.Position("Blue"));
		Assert.True(Play.Find("Blue").collider.enabled);
		Assert.Equal(1, Play.Find("Blue").transform.localScale.x);
		Assert.Equal(-124, Play.Drawn("meterHp")[1].width);
	}

	[Fact]
	public void BallFallsBouncesAndIsPushed () {
		Play.Arena();
		Play.Find("Ball").transform.position = new Vector3(6, 2.5f, 1);
		Play.Frames(1);
		Assert.Equal(0, Play.Position("Ball").z);
		// From y 2.5 the ball falls 2 units to the floor in about 32 frames, at about 6.3 units a
		// second. Physics.Bounce turns that into about 3.1 upward.
		Play.Frames(35);
		Assert.Equal(1, Play.Played("sfxBounce"));
		Assert.True(Play.Find("Ball").rigidbody.velocity.y > 0);
		Play.Put("Ball", 6, 0.5f);
		// Red walks from x 4 into the ball at 6 and pushes it past 8.
		Play.Frames(30, "d");
		Assert.True(Play.Position("Ball").x > 8);
	}

	[Fact]
	public void GoalScoresThenTheRoundStartsAgain () {
		Play.Arena();
		// (37, 2) is the centre of team 1's goal.
		Play.Put("Ball", 37, 2);
		Play.Frames(1);
		Assert.Equal(1, Play.Played("sfxGoal"));
		Assert.Contains(("1", (Texture) null, new Color(1, 1, 1), new Rect(100, 0, 50, 50)), Engine.draws);
		Assert.True(Play.Shown("SCORE!!!"));
		// Out of the goal and back in during the pause: still one goal
		Play.Put("Ball", 14, 6);
		Play.Frames(1);
		Play.Put("Ball", 37, 2);
		Play.Frames(1);
		Assert.Contains(("1", (Texture) null, new Color(1, 1, 1), new Rect(100, 0, 50, 50)), Engine.draws);
		// This is 150 frames after the goal's frame, when a new countdown has started and the ball
		// is back at its start.
		Play.Frames(148);
		Assert.False(Play.Shown("SCORE!!!"));
		Assert.True(Play.Shown("GET READY - 3"));
		Assert.Equal(14, Play.Position("Ball").x);
	}

	[Fact]
	public void BreakableTintsAndBreaksOnTheSeventhHit () {
		Play.Load(1);
		Play.Frames(1);
		for (int hit = 1; hit <= 7; hit++) {
			Assert.NotNull(Play.Find("Breakable"));
			Play.Put("Ball", 14, 5);
			Play.Find("Ball").rigidbody.velocity = Vector3.zero;
			// 35 frames (0.7 s) let the ball fall the 1 unit from its bottom at 4.5 onto the
			// block's top at 3.5.
			Play.Frames(35);
			if (hit == 1) {
				Assert.NotNull(Play.Find("HitFx"));
				// After one hit, the red channel is 7/6 of the base 0.1.
				Assert.Equal(0.1f * 7 / 6, Play.Find("Breakable").renderer.material.color.r, 4);
			}
		}
		Assert.Null(Play.Find("Breakable"));
	}

	[Fact]
	public void BlockerRisesAndSinks () {
		Play.Load(1);
		Play.Frames(25);
		// Half a second in, the blocker has risen from its start at y 3 to 4.
		Assert.Equal(4, Play.Position("Blocker").y, 3);
		float top = 0, bottom = 99;
		// 250 frames (5 s) of samples catch its highest and lowest points, the maxY and minY that
		// Levels gives it.
		for (int i = 0; i < 250; i++) {
			Play.Frames(1);
			top = System.Math.Max(top, Play.Position("Blocker").y);
			bottom = System.Math.Min(bottom, Play.Position("Blocker").y);
		}
		Assert.Equal(6, top, 1);
		Assert.Equal(3, bottom, 1);
	}

	[Fact]
	public void CameraFollowsWithinItsLimits () {
		Play.Arena();
		// With both characters disabled and the ball kinematic, nothing moves them from x 100, far
		// past the right wall at 39, so only the camera's limit stops it.
		Play.Find("Red").GetComponent<Character>()._disabled = true;
		Play.Find("Blue").GetComponent<Character>()._disabled = true;
		Play.Find("Ball").rigidbody.isKinematic = true;
		foreach (string name in new[] { "Red", "Blue", "Ball" }) {
			Play.Put(name, 100, 1);
		}
		Play.Frames(1);
		float x = Play.Position("Camera").x;
		Play.Frames(1);
		// The camera moves over 0.3 units in one frame, yet after 200 more it settles between 40
		// and 41, well short of x 100.
		Assert.True(Play.Position("Camera").x > x + 0.3f);
		Play.Frames(200);
		Assert.InRange(Play.Position("Camera").x, 40, 41);
	}

	[Fact]
	public void HudShowsBothPlayersMirroredOnTheScaledScreen () {
		Play.Load(1);
		Play.Frames(1);
		// The right-hand drawings mirror the left about the 800-pixel screen: 800 − 114 = 686 and
		// 800 − (111 + 130) = 559. The right meters grow leftward through negative widths.
		Assert.Equal(new[] { new Rect(111, 386, 130, 50), new Rect(559, 386, 130, 50) }, Play.Drawn("hud"));
		Assert.Equal(new[] { new Rect(114, 405, 84, 10), new Rect(686, 405, -84, 10) }, Play.Drawn("meterFireball"));
		Assert.Equal(new[] { new Rect(114, 389, 84, 10), new Rect(686, 389, -84, 10) }, Play.Drawn("meterSprint"));
		Assert.Equal(new[] { new Rect(114, 421, 124, 12), new Rect(686, 421, -124, 12) }, Play.Drawn("meterHp"));
		// The first five "0" labels sit 1 pixel left of, right of, above and below (100, 0), and
		// then on it.
		Assert.Equal(new[] { new Rect(99, 0, 50, 50), new Rect(101, 0, 50, 50), new Rect(100, -1, 50, 50), new Rect(100, 1, 50, 50), new Rect(100, 0, 50, 50) },
			Engine.draws.Where(d => d.text == "0").Take(5).Select(d => d.rect));
	}

	[Fact]
	public void EffectsLeaveAndTilesRepeat () {
		Play.Arena();
		Play.Put("Blue", 5.2f, 1);
		Play.Frames(1, "n");
		Play.Frames(1);
		Assert.NotNull(Play.Find("HitFx"));
		Play.Frames(30);
		Assert.Null(Play.Find("HitFx"));
		// The floor's texture repeats to match its 50 by 1 size.
		Assert.Equal(new Vector2(50, 1), Play.Find("Floor").renderer.material.mainTextureScale);
	}
}

public class Rules {
	[Fact]
	public void MovesWaitForTheCountdownAndTheirCooldowns () {
		Play.Load(1);
		// 140 frames of all four moves during the countdown, then 12 free frames, reach frame 152,
		// past the countdown's 151. Only the ball's landings make a sound.
		Play.Frames(140, "n", "h", "m", "g");
		Play.Frames(12);
		Assert.DoesNotContain(Engine.sounds, s => s.clip != "sfxBounce");
		// Seven taps, each followed by a release frame, span 14 frames. Each move still plays
		// once, so each one's cooldown is longer than that.
		for (int tap = 0; tap < 7; tap++) {
			Play.Frames(1, "n", "h", "m", "g");
			Play.Frames(1);
		}
		foreach (string clip in new[] { "sfxJab", "sfxCharge", "sfxAttract", "sfxFireballShoot" }) {
			Assert.Equal(1, Play.Played(clip));
		}
	}

	[Fact]
	public void SpinHitsEachOnceAndNeverItsOwner () {
		Play.Arena();
		// After one spin, Blue is put back at the same spot for 15 frames. It is hurt only once,
		// and Red's own bar stays full at 124.
		Play.Frames(1, "n");
		for (int i = 0; i < 15; i++) {
			Play.Put("Blue", 5.2f, 1);
			Play.Frames(1);
		}
		Assert.Equal(1, Play.Played("sfxDamaged"));
		Assert.Equal(124, Play.Drawn("meterHp")[0].width);
	}

	[Fact]
	public void JumpsTwiceAtMostAndFallsFasterHeldDown () {
		Play.Arena();
		Play.Frames(1, "b");
		Play.Frames(1);
		Play.Frames(1, "b");
		Play.Frames(1);
		// The third tap, one frame after the second jump, gives no sound.
		Play.Frames(1, "b");
		Assert.Equal(2, Play.Played("sfxJump"));
		Play.Arena();
		Play.Frames(1, "b");
		Play.Frames(49);
		float y = Play.Position("Red").y;
		Play.Arena();
		Play.Frames(1, "b");
		// 49 frames after the same jump, holding s leaves Red more than a unit lower.
		Play.Frames(49, "s");
		Assert.True(Play.Position("Red").y < y - 1);
	}

	[Fact]
	public void OnlyTheBallScoresAndTheEighthGoalWins () {
		Play.Arena();
		// A character standing in a goal does not score.
		Play.Put("Blue", 37, 1);
		Play.Frames(5);
		Assert.Equal(0, Play.Played("sfxGoal"));
		for (int goal = 0; goal < 8; goal++) {
			Play.Frames(151);
			// (-9, 2) is the centre of team 0's goal, and the eight goals there give Blue the win.
			Play.Put("Ball", -9, 2);
			Play.Frames(1);
		}
		Assert.Equal(8, Play.Played("sfxGoal"));
		Assert.True(Play.Shown("BLUE WINS!!!"));
		// Back in the goal during the win countdown: no ninth goal, and the menu comes on time
		Play.Put("Ball", 14, 6);
		Play.Frames(100);
		Play.Put("Ball", -9, 2);
		// 100 + 198 frames after the eighth goal's frame, the arena and its 8 are still shown.
		// Within 3 more frames, the start menu has replaced it.
		Play.Frames(198);
		Assert.Contains(("8", (Texture) null, new Color(1, 1, 1), new Rect(650, 0, 50, 50)), Engine.draws);
		Assert.NotNull(Play.Find("Manager"));
		Play.Frames(3);
		Assert.NotNull(Play.Find("StartMenu"));
	}
}
