// The host's part of the Unity engine for Alchemist: it builds the two levels in code, as their scenes would
// hold them, and turns typed commands into mouse input, button clicks and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
		/// <summary>
		/// Reads commands, one a line, until the input ends or the game quits.
		/// </summary>
		public static void Main ()
		{
				Start ();
				string line;
				// Ends at the end of input, or once Command returns false after a quit.
				while ((line = Console.ReadLine ()) != null && Command (line)) {
				}
		}

		/// <summary>
		/// Registers the levels and opens the main menu, at the end of a frame of the level on screen, if any.
		/// </summary>
		public static void Start ()
		{
				// The levels must be registered before the frame below, which runs the load that
				// LoadLevel only requests.
				Engine.Levels [0] = BuildMenu;
				Engine.Levels [1] = BuildGame;
				// Reset so that Start can begin again after an exit.
				Engine.Quitting = false;
				Application.LoadLevel (0);
				Engine.Frame ();
		}

		/// <summary>
		/// Carries out one command, then runs a frame; false once the game has quit.
		/// </summary>
		public static bool Command (string line)
		{
				string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
				MainMenu menu = Engine.All<MainMenu> ().FirstOrDefault ();
				switch (words.FirstOrDefault ()) {
				case "click":
				case "rclick":
						Input.mousePosition = new Vector3 (float.Parse (words [1]), float.Parse (words [2]), 0f);
						// The mouse moves a frame before the release, so scripts see the new
						// position first. The release then lasts only the closing frame of
						// Command.
						Engine.Frame ();
						Input.releasedButton = words [0] == "click" ? 0 : 1;
						break;
				case "scroll":
						Input.mouseScrollDelta = new Vector2 (0f, 1f);
						break;
				case "wait":
						// N-1 frames here plus the closing one make N in all. Wait 0 or 1 still
						// runs one.
						for (int frame = 1; frame < int.Parse (words [1]); frame++) {
								Engine.Frame ();
						}
						break;
				case "play":
						menu?.OnPlayClicked ();
						break;
				case "info":
						menu?.OnInfoDisplayClick ();
						break;
				case "exit":
						if (menu != null) {
								menu.OnExitClicked ();
						} else {
								Engine.All<GameController> ().First ().OnExitClicked ();
						}
						break;
				case "show":
						Show ();
						// Show and unknown lines run no frame.
						return true;
				default:
						Console.WriteLine ("commands: click X Y, rclick X Y, scroll, wait N, play, info, exit, show");
						return true;
				}
				Engine.Frame ();
				return !Engine.Quitting;
		}

		/// <summary>
		/// Prints what the screen shows: each rendered object, the texts, the gold bar and the finish particles.
		/// </summary>
		private static void Show ()
		{
				// Only active objects are shown, and a renderer takes precedence over text, slider
				// or particles.
				foreach (GameObject shown in Engine.Objects.Where (o => o.activeSelf)) {
						Vector3 p = shown.transform.position;
						if (shown.GetComponent<Renderer> () is Renderer renderer) {
								Console.WriteLine ("{0} ({1}, {2}, {3}) {4}", shown.name, p.x, p.y, p.z, renderer.material?.name);
						} else if (shown.GetComponent<Text> () is Text text) {
								Console.WriteLine ("{0}: \"{1}\"", shown.name, text.text);
						} else if (shown.GetComponent<Slider> () is Slider slider) {
								Console.WriteLine ("{0}: {1} of {2}", shown.name, slider.value, slider.maxValue);
						} else if (shown.GetComponent<ParticleSystem> () is ParticleSystem particles) {
								Console.WriteLine ("{0}: {1}", shown.name, particles.isPlaying ? "playing" : "stopped");
						}
				}
		}

		/// <summary>
		/// Level 0, the main menu: the title body and a few blocks fall onto the floor.
		/// </summary>
		private static void BuildMenu ()
		{
				GameObject controller = Controller ();
				MainMenu menu = controller.AddComponent<MainMenu> ();
				Text title = new GameObject ("Title text").AddComponent<Text> ();
				GameObject info = Shape ("Info display", 4.5f, 10f, null);
				info.SetActive (false);
				Set (menu, "m_Title", title);
				Set (menu, "m_InfoDisplay", info);
				Floor ();
				Set (Body (Shape ("Title", 4.5f, 6f, null), 3f, 1f).AddComponent<Title> (), "m_Title", title);
				foreach (float x in new [] { 1f, 2f, 7f, 8f }) {
						Body (Shape ("Menu block", x, 6f + x / 2, "Iron"), 1f, 1f).AddComponent<MenuBlock> ();
				}
		}

		/// <summary>
		/// Level 1, the game: eight columns, x 1 to 8 and y 0 to 20, stand on the floor; the preview is at 11, 18.
		/// </summary>
		private static void BuildGame ()
		{
				GameObject controller = Controller ();
				GameController game = controller.AddComponent<GameController> ();
				BlockManager blocks = controller.AddComponent<BlockManager> ();
				foreach (string metal in Enum.GetNames<BlockType> ().Where (metal => metal != "None")) {
						Set (blocks, "m_" + metal + "Mat", new Material { name = metal });
				}
				Set (blocks, "m_GoldPercent", new GameObject ("Gold bar").AddComponent<Slider> ());
				Set (blocks, "m_Finish", new GameObject ("Finish").AddComponent<ParticleSystem> ());
				GameObject acid = Shape ("Acid display", 11f, 18f, "Aqua fortis");
				acid.SetActive (false);
				Set (game, "m_AFDisplay", acid);
				Set (game, "m_NextBlock", Shape ("Next block", 11f, 18f, null).AddComponent<BaseBlock> ());
				Set (game, "m_MousePos", Shape ("Drop point", 0f, 0f, null).AddComponent<MousePosition> ().transform);
				List<BlockColumn> columns = new List<BlockColumn> ();
				for (int x = 1; x <= 8; x++) {
						GameObject column = new GameObject ("Column");
						// Centred at y 10 with height 20, a column spans y 0 to 20. At z 1 its box
						// (0.5 to 1.5) misses the blocks' boxes (-0.5 to 0.5), so rays and
						// landings meet blocks first.
						column.transform.position = new Vector3 (x, 10f, 1f);
						// Kinematic, so physics never moves it.
						column.AddComponent<Rigidbody> ().isKinematic = true;
						column.AddComponent<BoxCollider> ().size = new Vector3 (1f, 20f, 1f);
						columns.Add (column.AddComponent<BlockColumn> ());
				}
				Set (game, "m_Columns", columns);
				Floor ();
				GameObject block = Body (Shape ("Block", 0f, 0f, null), 1f, 1f);
				block.AddComponent<BaseBlock> ();
				block.AddComponent<ParticleSystem> ();
				GameObject aquaFortis = Body (Shape ("Aqua fortis", 0f, 0f, "Aqua fortis"), 0.5f, 0.5f);
				aquaFortis.AddComponent<AquaFortis> ();
				// Out of the scene, the prefabs neither fall nor update, yet keep their components
				// for Instantiate.
				Engine.Objects.Remove (block);
				Engine.Objects.Remove (aquaFortis);
				Set (game, "m_BlockPrefab", block);
				Set (game, "m_AFPrefab", aquaFortis);
		}

		/// <summary>
		/// The camera, and the object tagged GameController with the AudioManager and its five sounds.
		/// </summary>
		private static GameObject Controller ()
		{
				// At z -10 the camera's rays start in front of every box at z 0.
				new GameObject ("Main camera").AddComponent<Camera> ().transform.position = new Vector3 (0f, 0f, -10f);
				GameObject controller = new GameObject ("Game controller");
				// The tag lets scripts find this object with FindGameObjectWithTag.
				controller.tag = "GameController";
				AudioManager audio = controller.AddComponent<AudioManager> ();
				foreach ((string field, string sound) in new [] { ("m_Clang1", "Clang1"), ("m_Clang2", "Clang2"), ("m_Clang3", "Clang3"), ("m_TransmuteSfxSource", "Transmute"), ("m_AFSfxSource", "Acid") }) {
						Set (audio, field, new GameObject (sound).AddComponent<AudioSource> ());
				}
				return controller;
		}

		private static void Floor ()
		{
				// The top face is at y 0 and x runs from -0.5 to 9.5, under all eight columns.
				// With no Rigidbody it never falls.
				Shape ("Floor", 4.5f, -0.5f, null).AddComponent<BoxCollider> ().size = new Vector3 (10f, 1f, 1f);
		}

		/// <summary>
		/// A rendered object at x, y, with a material of that name, if any.
		/// </summary>
		private static GameObject Shape (string name, float x, float y, string material)
		{
				GameObject shape = new GameObject (name);
				shape.transform.position = new Vector3 (x, y, 0f);
				// Every shape gets a Renderer, so Show prints it, with no material name when
				// material is null.
				shape.AddComponent<Renderer> ().material = material == null ? null : new Material { name = material };
				return shape;
		}

		/// <summary>
		/// Makes the object a falling body with a box of that width and height.
		/// </summary>
		private static GameObject Body (GameObject body, float width, float height)
		{
				body.AddComponent<Rigidbody> ();
				body.AddComponent<BoxCollider> ().size = new Vector3 (width, height, height);
				return body;
		}

		/// <summary>
		/// Fills a script's private field, as Unity's serializer would.
		/// </summary>
		private static void Set (object script, string field, object value)
		{
				// A field name that doesn't exist makes GetField return null, so this throws.
				script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (script, value);
		}
}
