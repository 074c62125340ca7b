/*
 * Drives the Level scene through PlayerBehaviour.pb and GameManager.gm to check coins, lanes,
 * jumps, obstacles and lives, pausing, and each way out of a level. Lane reads the runner's y
 * position: 1 is the back lane, 0 the middle lane where a run starts, and -1 the front.
 */
using UnityEngine;
using Xunit;

public class LevelTests {
  static PlayerBehaviour Runner { get { return PlayerBehaviour.pb; } }

  static float Lane() { return Runner.transform.position.y; }

  [Fact]
  public void TheFinishAddsTheRunsCoinsCountingUpAndNextShowsLevel2() {
    Play play = new Play().Do("wait 4");
    // Coins are set after the menu loads. The run's 3 coins bring the stored total to 13, while
    // the label counts up from 10.
    PlayerPrefs.SetInt("coins", 10);
    // CoinBack and CoinFront are touched right after the move-up press, while the lane change is
    // still under way, so they count too.
    play.ToLevel().Do("touch CoinMiddle", "click GameCanvas MoveUpButton", "touch CoinBack", "touch CoinFront", "touch FinishLine(Clone)");
    while (!Play.Active("LevelCompletePanel")) play.Do("wait 0.017");

    Assert.Equal("Coins: 11", Play.TextOf("Coins"));
    // The stored total is already the full 13 while the label still shows 11.
    Assert.Equal(13, GameSettings.GetCoinsNumber());
    play.Do("wait 0.2");
    Assert.Equal("Coins: 13", Play.TextOf("Coins"));

    play.Do("click GameCanvas NextLevelButton", "wait 1.5");
    Assert.Equal("Level 2", Play.TextOf("LevelNumber"));
  }

  [Fact]
  public void TheIntroRunsBeforeTheSpeedStartsAt3AndRises() {
    // ToScene alone skips ToLevel's extra wait, so the runner is still standing in the intro.
    Play play = new Play().ToScene(SceneLoader.Scenes.Level);
    Assert.False(Runner.isMoving);
    Assert.Equal(0f, Runner.currentSpeed);

    play.Do("wait 1.1");
    Assert.True(Runner.isMoving);
    // 1.5 s from ToScene plus 1.1 s is past the 2 s intro. Speed starts at 3 and has already risen
    // a little, so the range leaves out exactly 3.
    Assert.InRange(Runner.currentSpeed, 3.001f, 3.1f);
    float speed = Runner.currentSpeed;
    play.Do("wait 1");
    Assert.True(Runner.currentSpeed > speed);
  }

  [Fact]
  public void LanesChangeBySwipeAndByButtonButNotPastAnEdge() {
    // The 0.3 s wait lets each lane move finish. The second swipe at the back edge keeps the
    // runner at 1.
    Play play = new Play().ToLevel().Do("swipe Up", "wait 0.3");
    Assert.Equal(1f, Lane(), 3);
    play.Do("swipe Up", "wait 0.3");
    Assert.Equal(1f, Lane(), 3);

    // Two presses take the runner from 1 to 0 to -1.
    play.Do("click GameCanvas MoveDownButton", "wait 0.3", "click GameCanvas MoveDownButton", "wait 0.3");
    Assert.Equal(-1f, Lane(), 3);
    play.Do("swipe Down", "wait 0.3");
    Assert.Equal(-1f, Lane(), 3);
    play.Do("click GameCanvas MoveUpButton", "wait 0.3");
    Assert.Equal(0f, Lane(), 3);
  }

  [Fact]
  public void NoLaneChangeInTheAirOrWhenAColliderBlocks() {
    // The swipe comes while the runner is in the air after the jump, so the lane stays 0.
    Play play = new Play().ToLevel().Do("click GameCanvas JumpButton", "swipe Up", "wait 0.3");
    Assert.Equal(0f, Lane(), 3);

    // An obstacle moved to y = 1 blocks the move into the back lane. The land command ends the
    // jump first, so the block is the only reason the move fails.
    Play.Find("ObstacleBack").transform.position = new Vector3(0f, 1f, 0f);
    play.Do("land", "swipe Up", "wait 0.3");
    Assert.Equal(0f, Lane(), 3);
    play.Do("swipe Down", "wait 0.3");
    Assert.Equal(-1f, Lane(), 3);

    // A blocked button press has no swipe end to free the next one.
    play.Do("click GameCanvas MoveUpButton", "wait 0.3", "click GameCanvas MoveUpButton", "wait 0.3", "click GameCanvas MoveDownButton", "wait 0.3");
    Assert.Equal(-1f, Lane(), 3);
  }

  [Fact]
  public void TheJumpForceGrowsFromTheBackLaneToTheFront() {
    Play play = new Play().ToLevel().Do("swipe Up", "wait 0.3");
    Rigidbody2D body = Runner.GetComponent<Rigidbody2D>();
    // The runner starts in the back lane, and each pass jumps, lands and moves one lane toward the
    // front, so the forces are checked back, middle, front.
    foreach (float force in new[] { 450f, 500f, 550f }) {
      // Zeroing the velocity makes the y velocity measured after the jump come from the jump force
      // alone. For example, 450 with a 0.02 s fixed step gives 9.
      body.velocity = new Vector2(0f, 0f);
      play.Do("click GameCanvas JumpButton", "land", "swipe Down", "wait 0.3");
      Assert.Equal(force * Time.fixedDeltaTime, body.velocity.y, 3);
    }
  }

  [Fact]
  public void ACoinCountsInItsLaneOrWhileChangingLaneButNotFromAnother() {
    // CoinBack lies in another lane and adds nothing; CoinMiddle adds 1.
    Play play = new Play().ToLevel().Do("touch CoinBack", "touch CoinMiddle");
    Assert.Equal(1, GameManager.gm.currentCoins);

    // CoinBack is touched right after the press, while the lane change is under way, so it counts.
    // The CoinsText label follows the count.
    play.Do("click GameCanvas MoveDownButton", "touch CoinBack", "wait 0.3");
    Assert.Equal(2, GameManager.gm.currentCoins);
    Assert.Equal("2", Play.TextOf("CoinsText"));
  }

  [Fact]
  public void AnObstacleCostsALifeAndStopsTheRunnerAndTheThirdEndsTheGame() {
    // After these touches Life2 is hidden and Life1 stays. The hit drops the speed to 0 and logs a
    // 400 ms call to Vibration.Vibrate.
    Play play = new Play().ToLevel().Do("touch ObstacleBack", "touch ObstacleMiddle");
    Assert.False(Play.Active("Life2"));
    Assert.True(Play.Active("Life1"));
    Assert.Equal(0f, Runner.currentSpeed);
    Assert.Contains("Vibrate 400 ms", Engine.log);

    play.Do("touch ObstacleMiddle", "touch ObstacleMiddle");
    Assert.True(Play.Active("GameOverPanel"));
    Assert.False(Play.Active("GamePanel"));
    Assert.False(Runner.isMoving);

    // Restart brings the hidden life back and closes the game-over panel.
    play.Do("click GameCanvas RestartButton", "wait 1.5");
    Assert.True(Play.Active("Life2") && !Play.Active("GameOverPanel"));
  }

  [Fact]
  public void ACleanJumpInTheLaneMayCheerOnLanding() {
    Play play = new Play().ToLevel();
    // Seeding Random makes the chance of a cheer repeat from run to run.
    Random.InitState(1);
    // Jumping over the back lane's obstacle from the middle lane never cheers, while over the
    // middle lane's obstacle at least one of ten landings does with seed 1.
    for (int i = 0; i < 10; i++) play.Do("click GameCanvas JumpButton", "touch OverObstacleBack", "land");
    Assert.DoesNotContain(Engine.log, line => line.Contains("WellDone"));

    for (int i = 0; i < 10; i++) play.Do("click GameCanvas JumpButton", "touch OverObstacleMiddle", "land");
    Assert.Contains(Engine.log, line => line.Contains("WellDone"));
  }

  [Fact]
  public void NextAfterTheTenthLevelGoesToTheMainMenu() {
    Play play = new Play().ToLevel();
    // lastPlayedLevel counts from 0, since index 0 leads to Level 2 after Next, so 9 is the tenth
    // level.
    GameSettings.lastPlayedLevel = 9;
    // The 4 s wait lets the finish open the level-complete panel before Next is clicked.
    play.Do("touch FinishLine(Clone)", "wait 4", "click GameCanvas NextLevelButton", "wait 1.5");

    Assert.Equal(SceneLoader.Scenes.MainMenu, Play.Scene);
  }

  [Fact]
  public void TheStoreButtonOpensTheStoreFromTheLevel() {
    new Play().ToLevel().Do("touch FinishLine(Clone)", "wait 4", "click GameCanvas StoreFromLevelCompleteButton", "wait 1.5");

    Assert.Equal(SceneLoader.Scenes.Store, Play.Scene);
    // Opening the store from a level leaves lastScene at Level.
    Assert.Equal(SceneLoader.Scenes.Level, GameSettings.lastScene);
  }

  [Fact]
  public void EscapePausesAndResumesAndMenuLeavesUnpaused() {
    Play play = new Play().ToLevel().Do("key Escape");
    Assert.True(Play.Active("PausePanel"));
    // Pausing sets timeScale to 0. Leaving through the menu below must set it back to 1.
    Assert.Equal(0f, Time.timeScale);

    play.Do("key Escape");
    Assert.False(Play.Active("PausePanel"));
    Assert.Equal(1f, Time.timeScale);

    play.Do("click GameCanvas PauseButton", "click GameCanvas MenuButton", "wait 1.5");
    Assert.Equal(SceneLoader.Scenes.MainMenu, Play.Scene);
    Assert.Equal(1f, Time.timeScale);
  }

  [Fact]
  public void RResetsTheTutorialFlag() {
    Play play = new Play().ToLevel();
    // The flag is set after the level loads. Key R clears both the static field and the
    // PlayerPrefs value.
    GameSettings.SetFinishedTutorialAsTrue();
    play.Do("key R");

    Assert.False(GameSettings.finishedTutorial);
    Assert.Equal(0, PlayerPrefs.GetInt("finishedTutorial"));
  }
}
