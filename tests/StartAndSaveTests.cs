/*
 * Checks where the game goes after the splash, and how the Store that GameSave writes to Save.dat
 * in the Play data folder is read back by Initialiser at the next launch. That includes the
 * one-time price refresh and a save holding the wrong type.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class StartAndSaveTests {
  [Theory]
  [InlineData(false, SceneLoader.Scenes.MainMenu)]
  [InlineData(true, SceneLoader.Scenes.Push)]
  public void StartShowsTheSplashThenPushWhenThereIsNewsElseMainMenu(bool news, SceneLoader.Scenes expected) {
    // The 4 s wait passes the splash, which the log shows as scene 1.
    new Play(news).Do("wait 4");

    Assert.Equal(expected, Play.Scene);
    Assert.Contains("Scene 1 OBTAVELSplash loaded", Engine.log);
    Assert.Contains("Analytics event StartApplication StartApplication", Engine.log);
  }

  [Fact]
  public void TheStoreThatGameSaveWritesIsReadBackAtTheNextLaunch() {
    Play play = new Play().ToScene(SceneLoader.Scenes.Store);
    PlayerPrefs.SetInt("coins", 50);
    // The hat costs the 50 coins set above, so after the relaunch the hat is bought and 0 coins
    // are left.
    play.Do("click StoreCanvas BuyHatButton 1").Relaunch();

    Assert.True(Initialiser.instance.gameSave.store.hats[1].isBought);
    Assert.Equal(0, GameSettings.GetCoinsNumber());
  }

  [Fact]
  public void AnOldSavesPricesAreRefreshedOnceWithItsFlagsKept() {
    Play play = new Play();
    Store old = Initialiser.instance.gameSave.store;
    old.hats[1].price = 1;
    old.hats[1].isBought = true;
    old.dragons[1].price = 7;
    GameSave.Save();
    // A flag of 0 makes the next launch refresh prices. The hat's price goes back to 50 with
    // isBought kept, while the dragon keeps its 7.
    PlayerPrefs.SetInt("pricesIsRefreshed", 0);
    play.Relaunch();

    Store refreshed = Initialiser.instance.gameSave.store;
    Assert.Equal(50, refreshed.hats[1].price);
    Assert.True(refreshed.hats[1].isBought);
    Assert.Equal(7, refreshed.dragons[1].price);

    refreshed.hats[1].price = 2;
    GameSave.Save();
    // The price 2 survives this launch, so the refresh runs once and then stays off.
    play.Relaunch();
    Assert.Equal(2, Initialiser.instance.gameSave.store.hats[1].price);
  }

  [Fact]
  public void ASaveHoldingAnotherTypeIsRefused() {
    Play play = new Play();
    using (FileStream file = File.Create(Path.Combine(play.dataPath, "Save.dat"))) {
      // A List<string> in place of the save's own type makes the launch throw
      // SerializationException.
      new BinaryFormatter().Serialize(file, new List<string> { "dress 1" });
    }

    Assert.Throws<SerializationException>(() => play.Relaunch());
  }
}
