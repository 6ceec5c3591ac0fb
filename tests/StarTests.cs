/*
 * Tests Star_Manager with a bare Stage_3: spawned stars scatter near their spawn point, fly to the
 * slider end, set off its "Impact" state and add to the matching stage's score. Build passes a
 * stage number, so a number with no stage in the scene adds nothing. The last test checks that a
 * star arriving first doesn't stop an earlier one.
 */
using UnityEngine;
using Xunit;
using static GameScene;

public class StarTests {

	static (Stage_3, Star_Manager) Build (int numberStage) {
		TestScene.New();
		Stage_3 stage = Make<Stage_3>("Stage 3");
		Star_Manager stars = TestScene.Stars(Make("Stars"), numberStage);
		Engine.Frame();
		return (stage, stars);
	}

	[Fact]
	public void StarsScatterThenFlyToTheSliderEndAndRaiseStage3sScore () {
		(Stage_3 stage, Star_Manager stars) = Build(3);
		stars.SpawnStar(new Vector2(1, 1), 3);
		Transform[] flying = { stars.transform.GetChild(0), stars.transform.GetChild(1), stars.transform.GetChild(2) };
		Engine.Frames(3);
		Assert.All(flying, star => Assert.True(Vector2.Distance(star.position, new Vector2(1, 1)) < 1));

		Engine.Frames(60);
		Assert.All(flying, star => Assert.True(star == null));
		Assert.Equal("Impact", stars.SliderEnd.GetComponent<Animator>().state);
		// Three arrived stars give 3 × 0.035 = 0.105.
		Assert.Equal(3 * 0.035f, stage._score, 4);
	}

	[Fact]
	public void AStageNumberWithNoStageAddsToNoScore () {
		(Stage_3 stage, Star_Manager stars) = Build(4);
		stars.SpawnStar(new Vector2(1, 1), 2);
		Engine.Frames(60);
		Assert.Equal("Impact", stars.SliderEnd.GetComponent<Animator>().state);
		Assert.Equal(0, stage._score);
	}

	[Fact]
	public void AStarArrivingBeforeAnEarlierOneLeavesItOnItsWay () {
		(Stage_3 stage, Star_Manager stars) = Build(3);
		// Spawned at (-95, 5), far from the slider end at (5, 5), so this star is still flying
		// later.
		stars.SpawnStar(new Vector2(-95, 5), 1);
		Transform earlier = stars.transform.GetChild(0);
		Engine.Frames(30);
		stars.SpawnStar(new Vector2(5, 5), 2);
		// Child 1 is moved far off, leaving child 2 at the slider end to arrive first.
		stars.transform.GetChild(1).position = new Vector2(-1000, 5);
		TestScene.Run(() => stage._score > 0, 60);
		float distance = Vector2.Distance(earlier.position, stars.SliderEnd.position);
		Engine.Frame();
		Assert.True(Vector2.Distance(earlier.position, stars.SliderEnd.position) < distance);
	}
}
