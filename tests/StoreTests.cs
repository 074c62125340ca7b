/*
 * Store-scene tests drive a `Play` session with scripted commands and then read the UI hierarchy
 * and save data. `StoreWithCoins` writes the coin balance into `PlayerPrefs` before loading the
 * Store scene, so every test that uses it starts from a known balance. The small helpers look up
 * children of a slot object by index, so the assertions depend on the child order in the store
 * prefabs. The dragon test changes `GameSettings` and the save before the scene loads, while the
 * exit test changes them after it loads but before Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests {
  /// <summary>
  /// The coins are written after the initial wait and before the scene switch, so the store shows
  /// this balance when it opens.
  /// </summary>
  static Play StoreWithCoins(int coins) {
    Play play = new Play().Do("wait 4");
    PlayerPrefs.SetInt("coins", coins);
    return play.ToScene(SceneLoader.Scenes.Store);
  }

  /// <summary>
  /// Child indices stand for parts of a slot, for example 4 is the worn mark on a horse slot.
  /// </summary>
  static bool Shown(string slot, int child) { return Play.Find(slot).transform.GetChild(child).gameObject.activeSelf; }

  /// <summary>
  /// Child 0 is the price button, and it is interactable only while the balance covers the price.
  /// </summary>
  static bool PriceEnabled(string slot) { return Play.Find(slot).transform.GetChild(0).GetComponent<Button>().interactable; }

  /// <summary>
  /// Child 1 of CoinsPanel holds the displayed balance text.
  /// </summary>
  static string Coins() { return Play.Find("CoinsPanel").transform.GetChild(1).GetComponent<Text>().text; }

  [Fact]
  public void AnExactBalanceBuysAndAHigherPriceCannot() {
    Play play = StoreWithCoins(15);
    Assert.Equal("15", Coins());
    Assert.True(PriceEnabled("Dress1"));
    Assert.False(PriceEnabled("Dress2"));

    // With 15 coins, Dress1 takes the balance to 0, so the second click cannot buy Dress2.
    play.Do("click StoreCanvas BuyDressButton 1", "click StoreCanvas BuyDressButton 2");
    Assert.Equal("0", Coins());
    // After a purchase child 0, the price, is hidden and child 1 is shown in its place.
    Assert.False(Shown("Dress1", 0));
    Assert.True(Shown("Dress1", 1));
    Assert.False(Initialiser.instance.gameSave.store.dresses[2].isBought);
    Assert.True(Shown("Dress2", 0));
  }

  [Fact]
  public void SelectingMovesTheWornMarkAndIsSavedAndWorn() {
    // Starting with 75 coins leaves enough to buy Horse1 before selecting it.
    Play play = StoreWithCoins(75).Do("click StoreCanvas BuyHorseButton 1", "click StoreCanvas SelectHorseButton 1");
    Assert.True(Shown("Horse1", 4));
    Assert.False(Shown("Horse0", 4));
    Assert.True(Shown("Horse0", 3));

    // Relaunching checks that the selection was saved and that the level dresses the player in the
    // matching skin.
    play.Relaunch().ToLevel();
    Assert.True(Initialiser.instance.gameSave.store.horses[1].isCelected);
    Assert.False(Initialiser.instance.gameSave.store.horses[0].isCelected);
    Assert.Equal("Brown", PlayerBehaviour.pb.animationController.skeleton.skin);
  }

  [Fact]
  public void ThePagesScrollDressesHatsHorsesAndBack() {
    Play play = StoreWithCoins(0).Do("click StoreCanvas ScrollRightButton");
    Assert.True(Play.Active("HatsPanel") && !Play.Active("DressesPanel") && Play.Active("ScrollLeft"));

    play.Do("click StoreCanvas ScrollRightButton");
    Assert.True(Play.Active("HorsesPanel") && !Play.Active("HatsPanel") && !Play.Active("ScrollRight"));

    play.Do("click StoreCanvas ScrollLeftButton");
    Assert.True(Play.Active("HatsPanel") && !Play.Active("HorsesPanel") && Play.Active("ScrollRight"));

    play.Do("click StoreCanvas ScrollLeftButton");
    Assert.True(Play.Active("DressesPanel") && !Play.Active("HatsPanel") && !Play.Active("ScrollLeft"));
  }

  [Fact]
  public void WithDragonsTheThirdPageShowsTheSavedDragons() {
    Play play = new Play().Do("wait 4");
    // These are set before the Store scene loads, so the third page is built as dragons.
    GameSettings.useHorses = false;
    Initialiser.instance.gameSave.store.dragons[1].isBought = true;
    play.ToScene(SceneLoader.Scenes.Store).Do("click StoreCanvas ScrollRightButton", "click StoreCanvas ScrollRightButton");

    Assert.True(Play.Active("DragonsPanel") && !Play.Active("HorsesPanel"));
    Assert.True(Shown("Dragon0", 4) && !Shown("Dragon0", 2));
    Assert.True(Shown("Dragon1", 3) && !Shown("Dragon1", 2));
    Assert.Equal("250", Play.Find("Dragon2").transform.GetChild(2).GetChild(0).GetComponent<Text>().text);
  }

  [Theory]
  [InlineData(SceneLoader.Scenes.MainMenu, false, SceneLoader.Scenes.MainMenu)]
  [InlineData(SceneLoader.Scenes.Level, true, SceneLoader.Scenes.Level)]
  [InlineData(SceneLoader.Scenes.Level, false, SceneLoader.Scenes.Tutorial)]
  public void BackAndEscapeLeaveForWhereTheStoreWasOpenedFrom(SceneLoader.Scenes from, bool finishedTutorial, SceneLoader.Scenes expected) {
    // These settings are read when the store is left, so setting them after it loads is enough.
    Play play = StoreWithCoins(0);
    GameSettings.lastScene = from;
    GameSettings.finishedTutorial = finishedTutorial;

    play.Do("key Escape", "wait 1.5");
    Assert.Equal(expected, Play.Scene);
  }
}
