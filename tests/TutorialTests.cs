/*
 * Checks TutorialManager in a fresh scene: PlayTutorial shows the hand, sets it to "Open" and
 * plays the numbered hint, CloseAnim closes the hand, and a D key press during a frame deletes the
 * stored preferences and prints a message.
 */
using UnityEngine;
using Xunit;

public class TutorialTests {

	[Fact]
	public void HintsShowAndCloseAndTheDKeyDeletesThePreferences () {
		TutorialManager tutorial = TestScene.New();
		tutorial.HandAnim.gameObject.SetActive(false);
		tutorial.PlayTutorial(5);
		Assert.True(tutorial.HandAnim.gameObject.activeSelf);
		Assert.Equal("Open", tutorial.HandAnim.state);
		Assert.Equal("Anim 5", tutorial.TutAnim.state);
		tutorial.CloseAnim();
		Assert.Equal("Close", tutorial.HandAnim.state);

		// Stores a key first so its deletion can be seen.
		PlayerPrefs.SetInt("isTutorial", 0);
		Engine.Press(KeyCode.D);
		string printed = TestScene.Printed(Engine.Frame);
		Assert.False(PlayerPrefs.HasKey("isTutorial"));
		Assert.Contains("Delete all data", printed);
	}
}
