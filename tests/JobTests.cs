/*
 * Plays the example host from outside. The constructor rebuilds the main menu before each test,
 * Run feeds it command lines, and the asserts check the text that Program.Show and
 * AudioSource.Play print. Each Run call captures only what its own commands print. The scene
 * persists across calls within one test, so a later Run picks up where the previous one left off.
 * Patterns match Show's exact formats, such as "Block (3, 0.5, 0) Lead", meaning name, position,
 * then material name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job of shared/jobs.md, run from the start through the example's levels and commands.
/// The engine's state is static: the tests of this one class run one at a time.
/// </summary>
public class JobTests
{
		public JobTests ()
		{
				// Start queues level 0, and its Frame loads it at the end, so the previous test's
				// objects are removed, newest first, before the menu is built again. Frame also
				// clears the mouse release and scroll, but Input.mousePosition keeps its last
				// value.
				Program.Start ();
		}

		/// <summary>
		/// Runs the commands as typed, and returns what they printed. Two are the test's own:
		/// "drop TYPE X" sets the next type, as RandomizeBlockType would draw it, clicks over column X and waits for the landing;
		/// "sink X Y" moves the block at X, Y below the board.
		/// </summary>
		private static string Run (params string[] commands)
		{
				StringWriter output = new StringWriter ();
				// The writer is not swapped back, so anything printed between Run calls lands in
				// the last writer and is never checked.
				Console.SetOut (output);
				foreach (string command in commands) {
						string[] words = command.Split (' ');
						if (words [0] == "drop") {
								// This works only on the game level. On the menu, First finds no
								// GameController and throws. The field is set before the click so
								// the block dropped by that click takes the chosen type.
								typeof (GameController).GetField ("m_NextType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (Engine.All<GameController> ().First (), Enum.Parse<BlockType> (words [1]));
								// A click runs two frames: one moves the mouse, and the next, with
								// the button released, makes the drop.
								Program.Command ("click " + words [2] + " 10");
								// The loop in "wait N" runs N-1 frames and Command adds one more,
								// so this gives 25 frames. At 0.5 per frame, that is 12.5 units of
								// fall.
								Program.Command ("wait 25");
						} else if (words [0] == "sink") {
								Vector3 position = new Vector3 (float.Parse (words [1]), float.Parse (words [2]), 0f);
								// Exact float equality, so the X and Y given must be the values
								// Show prints, such as 1.5. The block is moved to y -20, under the
								// floor, and keeps falling from there.
								Engine.All<BaseBlock> ().First (b => b.transform.position == position).transform.position = new Vector3 (0f, -20f, 0f);
						} else {
								// Command's result is ignored, so commands after an "exit" still
								// run.
								Program.Command (command);
						}
				}
				return output.ToString ();
		}

		private static int Count (string output, string pattern)
		{
				return Regex.Matches (output, pattern).Count;
		}

		[Fact]
		public void TitleLandsAndMenuBlocksClang ()
		{
				Assert.Contains ("Title text: \"\"", Run ("show"));
				// Sixty frames give the title body time to drop from y 6 onto the floor, whose top
				// is at y 0.
				string landed = Run ("wait 60", "show");
				Assert.Contains ("Title text: \"Alchemist\"", landed);
				Assert.Contains ("sound: Clang", landed);
		}

		[Fact]
		public void InfoButtonTogglesTheInfoDisplay ()
		{
				string info = Run ("wait 60", "info", "show");
				Assert.Contains ("Info display", info);
				Assert.Contains ("Title text: \"\"", info);
				string title = Run ("info", "show");
				Assert.DoesNotContain ("Info display", title);
				Assert.Contains ("Title text: \"Alchemist\"", title);
		}

		[Fact]
		public void PlayOpensTheGameAndExitQuits ()
		{
				Assert.Contains ("Gold bar: 0 of 0", Run ("play", "show"));
				// Reopens the menu so "exit" has a MainMenu to call. Command then returns false
				// because Quitting is set.
				Program.Start ();
				Assert.False (Program.Command ("exit"));
		}

		[Fact]
		public void LeftClickDropsABlockIntoTheColumn ()
		{
				string dropped = Run ("play", "drop Lead 3", "show");
				Assert.Contains ("Drop point (3, 10, 0)", dropped);
				Assert.Contains ("Block (3, 0.5, 0) Lead", dropped);
				Assert.Contains ("Gold bar: 0 of 1", dropped);
				Assert.Matches ("Next block \\(11, 18, 0\\) (Iron|Copper|Lead|Tin|Silver|Mercury)\n", dropped);
		}

		[Fact]
		public void AtMost120BlocksAreDropped ()
		{
				Run ("play");
				// i % 8 spreads the 121 clicks over columns 1 to 8. For example, i = 8 clicks
				// column 1 again. The bar's maximum stops at 120.
				string shown = Run (Enumerable.Range (0, 121).Select (i => "click " + (1 + i % 8) + " 19").Append ("show").ToArray ());
				Assert.Contains ("Gold bar: 0 of 120", shown);
		}

		[Fact]
		public void LandingBlockClangsAndBlocksReconnectWhenOneLeaves ()
		{
				Run ("play", "drop Iron 3", "wait 30");
				Assert.Contains ("sound: Clang", Run ("drop Iron 3"));
				// Moves the upper block away, leaving only the lower one at 3, 0.5 to be
				// right-clicked.
				string shown = Run ("sink 3 1.5", "wait 2", "rclick 3 0.5", "show");
				Assert.Contains ("Block (3, 0.5, 0) Iron", shown);
		}

		[Fact]
		public void RightClickStepsStackedBlocksUpTheSeries ()
		{
				Run ("play", "drop Iron 3");
				Assert.Contains ("Block (3, 0.5, 0) Iron", Run ("rclick 3 0.5", "show"));
				string twice = Run ("drop Iron 3", "rclick 3 1.5", "rclick 3 1.5", "show");
				Assert.Contains ("sound: Transmute", twice);
				Assert.Contains ("Block (3, 0.5, 0) Lead", twice);
				Assert.Contains ("Block (3, 1.5, 0) Lead", twice);
		}

		[Fact]
		public void CopperTouchingCopperAndTinMakesBronzeThatStays ()
		{
				Run ("play", "drop Tin 3", "drop Copper 3", "drop Copper 3", "rclick 3 1.5");
				string again = Run ("wait 30", "rclick 3 1.5", "show");
				Assert.Equal (3, Count (again, "Block \\(3, \\d\\.5, 0\\) Bronze"));
				Assert.DoesNotContain ("sound: Transmute", again);
		}

		[Fact]
		public void MercuryMakesAmalgamOfAllConnectedButIron ()
		{
				string shown = Run ("play", "drop Iron 3", "drop Mercury 3", "drop Lead 3", "rclick 3 1.5", "show");
				Assert.Contains ("Block (3, 0.5, 0) Iron", shown);
				Assert.Contains ("Block (3, 1.5, 0) Amalgam", shown);
				Assert.Contains ("Block (3, 2.5, 0) Amalgam", shown);
				Run ("drop Iron 4", "drop Iron 4");
				// Six right clicks on the upper Iron at 4, 1.5, followed by two Mercury drops, are
				// expected to give one gold of seven blocks.
				string gold = Run (Enumerable.Repeat ("rclick 4 1.5", 6).Concat (new [] { "drop Mercury 4", "drop Mercury 4", "rclick 4 2.5", "show" }).ToArray ());
				Assert.Contains ("Block (4, 1.5, 0) Amalgam", gold);
				Assert.Contains ("Gold bar: 1 of 7", gold);
		}

		[Fact]
		public void GoldFillsTheBarAndFinishes ()
		{
				Run ("play", "drop Iron 3", "drop Iron 3");
				string gold = Run (Enumerable.Repeat ("rclick 3 1.5", 6).Append ("show").ToArray ());
				Assert.Equal (2, Count (gold, "Block \\(3, \\d\\.5, 0\\) Gold"));
				Assert.Contains ("Gold bar: 2 of 2", gold);
				Assert.Contains ("Finish: playing", gold);
				// Sinking one of the two golds lowers the bar to 1 of 2 and stops the finish
				// particles.
				string removed = Run ("drop Iron 4", "sink 3 1.5", "wait 2", "show");
				Assert.Contains ("Gold bar: 1 of 2", removed);
				Assert.Contains ("Finish: stopped", removed);
		}

		[Fact]
		public void ScrollTogglesBetweenBlocksAndAcid ()
		{
				string acid = Run ("play", "scroll", "show");
				Assert.Contains ("Acid display", acid);
				Assert.DoesNotContain ("Next block", acid);
				string blocks = Run ("scroll", "show");
				Assert.DoesNotContain ("Acid display", blocks);
				Assert.Contains ("Next block", blocks);
		}

		[Fact]
		public void AcidDissolvesBlocksButGoldAndCopperThenItself ()
		{
				Run ("play", "drop Lead 3", "drop Copper 4", "scroll", "click 3 10", "click 4 10");
				string landed = Run ("wait 30", "show");
				Assert.Contains ("sound: Acid", landed);
				Assert.Contains ("Block (3, 0.5, 0) Lead", landed);
				string dissolved = Run ("wait 60", "show");
				Assert.DoesNotContain ("Block (3, 0.5, 0)", dissolved);
				Assert.Contains ("Block (4, 0.5, 0) Copper", dissolved);
				Assert.Contains ("Gold bar: 0 of 1", dissolved);
				Assert.Contains ("Aqua fortis (3, 0.25, 0)", dissolved);
				// Seventy more frames leave one acid standing, and 450 after that leave none.
				Assert.Equal (1, Count (Run ("wait 70", "show"), "Aqua fortis \\("));
				Assert.Equal (0, Count (Run ("wait 450", "show"), "Aqua fortis \\("));
		}

		[Fact]
		public void AtMostTenAcidsAtOnce ()
		{
				Run ("play", "scroll");
				// Eleven clicks cover columns 1 to 8 and then 1 to 3, but only ten acids appear.
				string shown = Run (Enumerable.Range (0, 11).Select (i => "click " + (1 + i % 8) + " 10").Append ("show").ToArray ());
				Assert.Equal (10, Count (shown, "Aqua fortis \\("));
				Assert.Equal (1, Count (Run ("wait 100", "click 5 10", "show"), "Aqua fortis \\("));
		}

		[Fact]
		public void BlockFarBelowIsDestroyedAndLeavesTheBar ()
		{
				// Sinking the lower block leaves the upper one to land at 0.5, while the sunk
				// block is gone from both the screen and the bar.
				string shown = Run ("play", "drop Iron 3", "drop Iron 3", "sink 3 0.5", "wait 25", "show");
				Assert.Equal (1, Count (shown, "Block \\("));
				Assert.Contains ("Block (3, 0.5, 0) Iron", shown);
				Assert.Contains ("Gold bar: 0 of 1", shown);
		}

		[Fact]
		public void ExitReturnsToTheMenuAndPlayStartsAfresh ()
		{
				Run ("play", "drop Iron 3", "scroll", "click 4 10");
				string menu = Run ("exit", "show");
				Assert.Contains ("Title text", menu);
				Assert.DoesNotContain ("Block (", menu);
				string fresh = Run ("play", "show");
				Assert.Contains ("Gold bar: 0 of 0", fresh);
				Assert.DoesNotContain ("Block (", fresh);
		}
}
