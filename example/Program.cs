/*
 * Drives the scenes from standard input. Main registers five scene builders, loads the one named
 * after --scene (or menu), runs one second of 30 fps frames, and then handles commands line by
 * line until quit, end of input or Engine.quit. touch and drag feed the pointer through
 * Engine.SetPointer and Engine.Step, click sends a click straight to an object found by path, and
 * show prints the active hierarchy. Show prints paths in the same Name#N form Find accepts, and
 * each action command ends with another second of frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The Unity player's part: registers the scenes, loads the first one, runs frames and reads commands from standard input.
public static class Program
{
	const float Frame = 1f / 30f;

	public static int Main(string[] args)
	{
		Engine.RegisterScene("_TEMP_CheckValid", CheckValid);
		Engine.RegisterScene("_TEMP_AngleCalculator", () => new GameObject("AngleCalculator", typeof(_TEMP_AngleCalculator)));
		Engine.RegisterScene("_TEMP_InputTest", InputTest);
		Engine.RegisterScene("menu", MenuScene.Build);
		Engine.RegisterScene("game", GameScene.Build);
		int s = Array.IndexOf(args, "--scene");
		// If --scene is the last argument, the menu scene is loaded. With args {"--scene",
		// "game"}, the game scene is loaded.
		Application.LoadLevel(s >= 0 && s + 1 < args.Length ? args[s + 1] : "menu");
		Frames(1f);
		Say("ready: click PATH, touch X Y, drag X1 Y1 X2 Y2, wait SECONDS, show, quit");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Echoing piped input makes the output a readable transcript of the commands.
			if (Console.IsInputRedirected) Say("> " + line);
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// rest is the text after the command word, so click paths keep inner spaces. Command
			// returns false only on quit, which ends the loop.
			try { if (!Command(w[0], w, line.Trim().Substring(w[0].Length).Trim())) break; }
			catch (FormatException) { Say("bad number in: " + line); }
			catch (Exception e) { Say("[error] " + e); }
		}
		// Application.Quit is skipped if the engine is already quitting.
		if (!Engine.quit) Application.Quit();
		return 0;
	}

	// The genuine check scene: its message stays, since the stand-in's Application.genuine is false.
	static void CheckValid()
	{
		SceneKit.MainCamera(new Vector3(0f, 0f, -10f));
		Text message = SceneKit.Label(SceneKit.Canvas("Canvas", 0), "Invalid", "This build is not valid.");
		new GameObject("CheckValid", typeof(_TEMP_CheckValid)).GetComponent<_TEMP_CheckValid>().invalidMessage = message.gameObject;
	}

	// The input debug scene: a button to point at, and _TEMP_InputTest logging the selected object and whether the pointer is over UI each frame.
	static void InputTest()
	{
		SceneKit.MainCamera(new Vector3(0f, 0f, -10f));
		SceneKit.Events();
		SceneKit.At(SceneKit.Btn(SceneKit.Canvas("Canvas", 0), "Button", null), 0f, 0f);
		new GameObject("InputTest", typeof(_TEMP_InputTest));
	}

	static bool Command(string c, string[] w, string rest)
	{
		switch (c)
		{
			case "click": Click(rest); break;
			case "touch":
				Vector3 p = Point(w, 1);
				// Pressing for one frame and releasing on the next makes a two-frame tap.
				Engine.SetPointer(p, true); Engine.Step(Frame);
				Engine.SetPointer(p, false); Engine.Step(Frame);
				Say("touched " + p.x + " " + p.y);
				Frames(1f);
				break;
			case "drag":
				Vector3 a = Point(w, 1), b = Point(w, 3);
				Engine.SetPointer(a, true); Engine.Step(Frame);
				// The drag takes 24 interpolated steps (i=12 is the midpoint), then holds still
				// for 30 frames, one second, before releasing.
				for (int i = 1; i <= 24; i++) { Engine.SetPointer(Vector3.Lerp(a, b, i / 24f), true); Engine.Step(Frame); }
				for (int i = 0; i < 30; i++) Engine.Step(Frame);
				Engine.SetPointer(b, false); Engine.Step(Frame);
				Say("dragged " + a.x + " " + a.y + " to " + b.x + " " + b.y);
				Frames(1f);
				break;
			// A missing or non-numeric argument makes Number throw FormatException, which Main
			// reports as a bad number.
			case "wait": Frames(Number(w, 1)); Say("waited " + w[1] + " s"); break;
			case "show": Show(); break;
			case "quit": return false;
			default: Say("unknown command '" + c + "' (click, touch, drag, wait, show, quit)"); break;
		}
		return true;
	}

	static void Click(string path)
	{
		Transform t = Find(path);
		Selectable s = t != null ? t.GetComponent<Selectable>() : null;
		// The checks run in order: existence, then Button or Toggle, then active, then
		// interactable.
		if (t == null) Say("no object at '" + path + "'");
		else if (!(s is Button || s is Toggle)) Say(path + " is not a button or toggle");
		else if (!t.gameObject.activeInHierarchy) Say(path + " is not active");
		else if (!s.enabled || !s.IsInteractable()) Say(path + " is not interactable");
		else
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(t.gameObject);
			// Execute sends the click straight to this object, so no raycast is made and
			// overlapping overlays cannot intercept it.
			ExecuteEvents.Execute(t.gameObject, new PointerEventData(EventSystem.current) { position = t.position }, ExecuteEvents.pointerClickHandler);
			// The toggle state is read after the click, so it shows the new value.
			Say(s is Toggle g ? "toggled " + path + (g.isOn ? " on" : " off") : "clicked " + path);
			Frames(1f);
		}
	}

	// Prints the visible texts, buttons, toggles, images and horizontal scroll positions of every active object, scene and persistent (a downloaded picture with its size).
	static void Show()
	{
		Say("scene " + Application.loadedLevelName);
		List<Transform> roots = Engine.roots.ConvertAll(g => g.transform);
		foreach (Transform r in roots) Walk(r, Segment(roots, r));
	}

	static void Walk(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Text x = t.GetComponent<Text>();
		// Line breaks are escaped so that each printed item stays on one line.
		if (x != null && x.enabled && !string.IsNullOrEmpty(x.text)) Say("text " + path + " \"" + x.text.Replace("\r", "").Replace("\n", "\\n") + "\"");
		Selectable s = t.GetComponent<Selectable>();
		if (s is Toggle g) Say("toggle " + path + (g.isOn ? " on" : " off"));
		else if (s is Button) Say("button " + path + (s.enabled && s.IsInteractable() ? "" : " (disabled)"));
		Image im = t.GetComponent<Image>();
		// Images are listed only on objects without a Selectable; the texture size is printed only
		// when the sprite name is empty.
		if (im != null && im.enabled && s == null) Say("image " + path + (im.sprite != null && im.sprite.texture != null && string.IsNullOrEmpty(im.sprite.name) ? " " + im.sprite.texture.width + "x" + im.sprite.texture.height : ""));
		ScrollRect sr = t.GetComponent<ScrollRect>();
		// Adding 0f turns -0 into +0, so "-0.00" is never printed.
		if (sr != null && sr.horizontal) Say("scroll " + path + " " + (sr.horizontalNormalizedPosition + 0f).ToString("0.00", CultureInfo.InvariantCulture));
		List<Transform> children = Children(t);
		foreach (Transform c in children) Walk(c, path + "/" + Segment(children, c));
	}

	// An object path: names from a scene root down, "Name#N" for the Nth of siblings sharing a name.
	static Transform Find(string path)
	{
		Transform t = null;
		List<Transform> level = Engine.roots.ConvertAll(g => g.transform);
		foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
		{
			string name = part;
			int n = 1, h = part.LastIndexOf('#');
			// A '#' at index 0 is not treated as a suffix. If the parse fails, n is reset to 1, so
			// "Goal#x" is looked up as a literal name.
			if (h > 0 && int.TryParse(part.Substring(h + 1), out n)) name = part.Substring(0, h); else n = 1;
			// n drops only on name matches, so the Nth match is returned. For "Goal#2", the first
			// Goal takes n to 1 and the second takes it to 0. A value of N at or below 0 finds
			// nothing.
			t = level.Find(c => c.name == name && --n == 0);
			if (t == null) return null;
			level = Children(t);
		}
		return t;
	}

	static string Segment(List<Transform> siblings, Transform t)
	{
		List<Transform> same = siblings.FindAll(c => c.name == t.name);
		// The index is 1-based and added only when names repeat, which mirrors Find.
		return same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
	}

	static List<Transform> Children(Transform t)
	{
		List<Transform> l = new List<Transform>();
		foreach (Transform c in t) l.Add(c);
		return l;
	}

	static void Frames(float seconds)
	{
		// The 1e-4 tolerance keeps float drift in the summed 1/30 steps from adding a 31st frame
		// to Frames(1f).
		for (float t = 0f; t < seconds - 1e-4f && !Engine.quit; t += Frame) Engine.Step(Frame);
	}

	/// <summary>
	/// A missing argument parses the empty string, which throws FormatException.
	/// </summary>
	static float Number(string[] w, int i) => float.Parse(i < w.Length ? w[i] : "", CultureInfo.InvariantCulture);

	static Vector3 Point(string[] w, int i) => new Vector3(Number(w, i), Number(w, i + 1), 0f);

	static void Say(string s) => Console.Out.WriteLine(s);
}
