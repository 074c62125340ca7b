/*
 * Persists the player's store state as one binary file, Save.dat, under Unity's persistent data
 * path. Load either deserializes that file into Initialiser.instance.gameSave or creates a fresh
 * save, and Save writes that same shared instance back, so Initialiser.instance must be set before
 * either runs. Deserialization goes through SaveBinder, which admits only the save's own types.
 * While a price refresh is pending, prices from a freshly built Store overwrite the loaded ones
 * and the result is saved at once.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

[System.Serializable]
public class GameSave {
  public Store store;

  public GameSave() {
    store = new Store();
  }

  public static void Load() {
    if (File.Exists(Application.persistentDataPath + "/Save.dat")) {
      BinaryFormatter bf = new BinaryFormatter();
      // The binder limits which types the file may name; any other type stops deserialization with
      // a SerializationException.
      bf.Binder = new SaveBinder();
      FileStream file = File.Open(Application.persistentDataPath + "/Save.dat", FileMode.Open);

      // The finally block closes the file even when Deserialize throws; the exception itself still
      // propagates out of Load.
      try {
        Initialiser.instance.gameSave = (GameSave)bf.Deserialize(file);
      }
      finally {
        file.Close();
      }

      if (GameSettings.pricesIsRefreshed == false) {
        GameSave newSave = new GameSave();
        List<Item> oldItems = Initialiser.instance.gameSave.store.dresses;
        List<Item> newItems = newSave.store.dresses;
        // The counts 4, 5 and 4 match the entries Store's constructor adds, so the loaded lists
        // need at least that many; only price changes, so bought and selected flags survive.
        for (int i = 0; i < 4; ++i) 
          oldItems[i].price = newItems[i].price;

        oldItems = Initialiser.instance.gameSave.store.hats;
        newItems = newSave.store.hats;
        for (int i = 0; i < 5; ++i) 
          oldItems[i].price = newItems[i].price;

        oldItems = Initialiser.instance.gameSave.store.horses;
        newItems = newSave.store.horses;
        for (int i = 0; i < 4; ++i) 
          oldItems[i].price = newItems[i].price;

        GameSettings.SetPricesIsRefreshed(true);

        Save();
      }
    }
    else {
      Initialiser.instance.gameSave = new GameSave();
      GameSettings.SetPricesIsRefreshed(true);
    }
  }

  public static void Save() {
    BinaryFormatter bf = new BinaryFormatter();
    FileStream file = File.Open(Application.persistentDataPath + "/Save.dat", FileMode.Create);
    bf.Serialize(file, Initialiser.instance.gameSave);
    file.Close();
  }

  private sealed class SaveBinder : SerializationBinder {
    public override System.Type BindToType(string assemblyName, string typeName) {
      System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
      if (type == typeof(GameSave) || type == typeof(Store) || type == typeof(Item) ||
          type == typeof(List<Item>) || type == typeof(Item[])) {
        return type;
      }
      throw new SerializationException("Unexpected type in save file: " + typeName);
    }
  }
}
