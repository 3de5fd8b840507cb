// The start: does the host's part for the game's scripts. It loads level 0, then runs a frame for each
// line of standard input with the keys it names held (a leading count runs that many frames), prints
// each sound as it plays and, when input ends, the last frame: what the GUI drew and the scene's objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program {
	static void Main () {
		Levels.Register();
		Engine.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			List<string> keys = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			int count;
			if (keys.Count > 0 && int.TryParse(keys[0], out count)) keys.RemoveAt(0);
			else count = 1;
			for (int i = 0; i < count; i++) {
				int heard = Engine.sounds.Count;
				Engine.Step(keys);
				for (; heard < Engine.sounds.Count; heard++) {
					Console.WriteLine("frame " + Engine.sounds[heard].frame + ": sound " + Engine.sounds[heard].clip);
				}
			}
		}
		Console.WriteLine("frame " + Engine.frame + ":");
		foreach (var d in Engine.draws) {
			string rect = " at (" + F(d.rect.x) + ", " + F(d.rect.y) + ", " + F(d.rect.width) + ", " + F(d.rect.height) + ")";
			Console.WriteLine(d.texture ? "texture " + d.texture.name + rect : "label \"" + d.text.Replace("\n", "\\n") + "\" " + C(d.color) + rect);
		}
		foreach (GameObject g in Engine.scene) {
			Vector3 p = g.transform.position;
			Renderer r = g.renderer;
			string look = r && r.enabled ? " texture " + (r.material.mainTexture ? r.material.mainTexture.name : "none") + " " + C(r.material.color) : "";
			Console.WriteLine(g.name + " at (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")" + look);
		}
	}

	static string F (float f) {
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string C (Color c) {
		return "colour (" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
	}
}
