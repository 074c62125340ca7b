/*
 * Tutorial-scene tests script swipes, clicks and waits through a `Play` session and check the
 * tutorial UI, the saved flag and the player's position.
 */
using Xunit;

public class TutorialTests {
  static Play InFirstLesson() {
    // The wait lets the first lesson appear before any input is sent.
    return new Play().ToScene(SceneLoader.Scenes.Tutorial).Do("wait 4.5");
  }

  /// <summary>
  /// The player's y position shows which lane it is in.
  /// </summary>
  static float Lane() { return PlayerBehaviour.pb.transform.position.y; }

  [Fact]
  public void UpDownAndJumpFinishTheTutorialAndGoStartsTheLevel() {
    Play play = InFirstLesson();
    Assert.True(Play.Active("Finger"));
    Assert.False(Play.Active("MoveUpButton"));

    // Each step waits 5 seconds, so the next lesson can start before the next input.
    play.Do("swipe Up", "wait 5", "swipe Down", "wait 5", "click Tutorial JumpButton", "wait 5");
    Assert.True(Play.Active("TutorialPanel"));
    Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("finishedTutorial"));

    play.Do("click Tutorial GoButton", "wait 1.5");
    Assert.Equal(SceneLoader.Scenes.Level, Play.Scene);
  }

  [Fact]
  public void DownAndJumpAreIgnoredBeforeUp() {
    InFirstLesson().Do("swipe Down", "click Tutorial JumpButton", "wait 0.3");
    Tutorial tutorial = Play.Find("Tutorial").GetComponent<Tutorial>();

    Assert.False(tutorial.moveDownComplete || tutorial.jumpComplete);
    // A y of 0 to three decimals means the ignored swipe did not move the player.
    Assert.Equal(0f, Lane(), 3);
  }
}
