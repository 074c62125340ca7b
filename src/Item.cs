/*
 * A store entry with a name, a price and ownership flags, marked Serializable so BinaryFormatter
 * can store it inside GameSave.
 */
using UnityEngine;

[System.Serializable]
public class Item {
  public string name;
  public int price;
  public bool isBought;
  public bool isCelected;

  public Item() {
    name = string.Empty;
    price = 0;
    isBought = false;
    isCelected = false;
  }

  /// <summary>
  /// The flags default to false, so Item("x", 15) is an unbought, unselected item costing 15.
  /// </summary>
  public Item( string name_, int price_, bool isBought_ = false, bool isCelected_ = false ) {
    name = name_;
    price = price_;
    isBought = isBought_;
    isCelected = isCelected_;
  }
}
