// Does the engine's part: builds and loads the two scenes, turns typed lines into clicks, keys and
// collisions and prints what the screen then shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {

	const float frame = 0.02f;
	public static mainMenu menu;
	static GameDesign design;
	static Collider goal;
	static GameObject[] obstacles;

	/// <summary>
	/// Prints the first screen, then one per typed line, until input ends or Application.Quit sets
	/// Engine.quit.
	/// </summary>
	public static void Main () {
		Start ();
		Console.WriteLine (Show ());
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine (Do (line));
		}
	}

	/// <summary>
	/// Builders are registered by build index so LoadLevel(0) rebuilds the menu; the frame after it
	/// runs the menu script's Start, which the stub calls only from Engine.Frame.
	/// </summary>
	public static void Start () {
		Engine.scenes = new Action[] { BuildMenu, BuildPlay };
		Engine.quit = false;
		Application.LoadLevel (0);
		Engine.Frame (frame);
	}

	/// <summary>
	/// Setting the parent appends the object to the parent's child list, so GetChild follows
	/// creation order; a null parent leaves it at the root.
	/// </summary>
	static GameObject Make (string name, bool active = true, GameObject parent = null) {
		GameObject g = new GameObject (name);
		g.SetActive (active);
		g.transform.parent = parent?.transform;
		return g;
	}

	static Transform Stop (int i) {
		Transform stop = Make ("stop" + (i + 1)).transform;
		stop.position = new Vector3 (i * 10, 0, 0);
		return stop;
	}

	static void BuildMenu () {
		menu = Make ("Menu").AddComponent<mainMenu> ();
		menu.quitPanel = Make ("quit", false);
		menu.carPanel = Make ("cars", false);
		menu.LevelSelectionPanel = Make ("levels", false);
		for (int i = 1; i <= 20; i++) {
			// The buttons are made in order, so GetChild(n - 1) is the button for level n; all of
			// them start locked.
			Make ("level" + i, true, menu.LevelSelectionPanel).AddComponent<Button> ().interactable = false;
		}
		menu.campos1 = Stop (0); menu.campos2 = Stop (1); menu.campos3 = Stop (2);
		menu.campos4 = Stop (3); menu.campos5 = Stop (4); menu.campos6 = Stop (5);
		menu.mainCam = Make ("camera").transform;
		menu.speed = 5;
		menu.PlayCarButton = Make ("play", true, menu.carPanel);
		// Show reports the label as hidden while its parent panel is inactive, whatever its text.
		menu.carByText = Make ("label", true, Make ("labelPanel", false, menu.carPanel)).AddComponent<Text> ();
		menu.Loading = Make ("Loading", false);
		menu.musicButton = Make ("music").AddComponent<Button> ();
		menu.musicButton.gameObject.AddComponent<Image> ();
		menu.SoundONOFF = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
	}

	static void BuildPlay () {
		design = Make ("Scripts").AddComponent<GameDesign> ();
		// Everything starts inactive; GameDesign.Start activates the chosen level and car on the
		// scene's first frame.
		design.Levels = Enumerable.Range (1, 20).Select (i => Make ("level" + i, false)).ToArray ();
		design.Cars = Enumerable.Range (1, 5).Select (i => Make ("car" + i, false)).ToArray ();
		foreach (GameObject car in design.Cars) {
			car.AddComponent<vehicleScript> ().obstacleCollideMaterial = new Material { name = "red" };
			car.AddComponent<Rigidbody> ();
		}
		design.LevelCompletePanel = Make ("complete", false);
		design.LevelFailPanel = Make ("fail", false);
		goal = Make ("goal").AddComponent<Collider> ();
		goal.gameObject.tag = "Finish";
		GameObject posts = Make ("posts"), birds = Make ("birds");
		// Post and bird carry the obstacle tag on their parents; the window carries its own tag.
		posts.tag = birds.tag = "obstacles";
		birds.AddComponent<Animator> ();
		obstacles = new[] { Make ("post", true, posts), Make ("bird", true, birds), Make ("window") };
		obstacles [2].tag = "obstacles2";
		foreach (GameObject o in obstacles) {
			// Materials are named after their objects, so Show prints 'post post' until a script
			// swaps one.
			o.AddComponent<Renderer> ().material = new Material { name = o.name };
		}
	}

	// A button is clicked only while it shows.
	public static string Do (string line) {
		string[] word = line.Split (' ');
		KeyCode[] keys = {};
		GameObject hit = obstacles?.FirstOrDefault (o => o.name == word [0]);
		// Escape counts as pressed only during the frame this command ends with.
		if (word [0] == "esc") {
			keys = new[] { KeyCode.Escape };
		} else if (word [0] == "wait") {
			// With 0.02 s frames, 'wait 3' runs 149 frames here (i = 1..149) and the closing frame
			// makes 150, so 3 s pass.
			for (int i = 1; i < float.Parse (word [1]) / frame; i++) {
				Engine.Frame (frame);
			}
		} else if (Application.loadedLevel == 0) {
			if (word [0] == "yes" && menu.quitPanel.activeSelf) {
				menu.yesBtn ();
			} else if ((word [0] == "next" || word [0] == "prev") && menu.carPanel.activeSelf) {
				menu.CarSelection (word [0]);
			} else if (word [0] == "level" && menu.LevelSelectionPanel.activeSelf && menu.LevelSelectionPanel.transform.GetChild (int.Parse (word [1]) - 1).GetComponent<Button> ().interactable) {
				menu.LevelSelection (int.Parse (word [1]));
			} else if (word [0] != "play" || menu.carPanel.activeSelf && menu.PlayCarButton.activeSelf) {
				menu.ButtonsScript (word [0]);
				// The start button also shows the first car's lock state.
				if (word [0] == "start") {
					menu.CarSelection ("");
				}
			}
		} else if (word [0] == "finish") {
			ShownCar ().SendMessage ("OnTriggerEnter", goal);
		} else if (hit != null) {
			ShownCar ().SendMessage ("OnCollisionEnter", new Collision { gameObject = hit });
		}
		// Every command, wait included, ends with one more frame before the screen is read.
		Engine.Frame (frame, keys);
		return Show ();
	}

	static GameObject ShownCar () {
		// First throws if no car is active, as is the case before GameDesign.Start has run.
		return design.Cars.First (c => c.activeSelf);
	}

	static string Names (params GameObject[] objects) {
		return "[" + string.Join (" ", objects.Where (o => o.activeSelf).Select (o => o.name)) + "]";
	}

	public static string Show () {
		if (Application.loadedLevel == 0) {
			Transform levels = menu.LevelSelectionPanel.transform;
			return "menu: open " + Names (menu.quitPanel, menu.carPanel, menu.LevelSelectionPanel)
				+ ", label " + (menu.carByText.transform.parent.gameObject.activeSelf ? "'" + menu.carByText.text + "'" : "hidden")
				+ ", play " + (menu.PlayCarButton.activeSelf ? "shown" : "hidden")
				+ ", levels open " + Enumerable.Range (0, 20).Count (i => levels.GetChild (i).GetComponent<Button> ().interactable)
				+ ", music " + menu.musicButton.GetComponent<Image> ().sprite.name + ", camera " + menu.mainCam.position;
		}
		return "play: " + Names (design.Levels) + " " + Names (design.Cars) + ", open " + Names (design.LevelCompletePanel, design.LevelFailPanel)
			+ ", car " + (ShownCar ().GetComponent<Rigidbody> ().isKinematic ? "frozen" : "free")
			+ ", " + string.Join (", ", obstacles.Select (o => o.name + " " + o.GetComponent<Renderer> ().material.name))
			+ ", birds " + (obstacles [1].transform.parent.gameObject.GetComponent<Animator> ().enabled ? "flying" : "stopped");
	}
}
