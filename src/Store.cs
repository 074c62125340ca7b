/*
 * Builds the default catalogue of dresses, hats, horses and dragons, each with a free first item
 * already bought and selected, which matches the zero selected ids. Prices rise with the index.
 * GameSave.Load copies prices from a new Store by position, so reordering or removing entries
 * changes which saved item receives which price.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Store {

  public List<Item> dresses;
  public List<Item> hats;
  public List<Item> horses;
  public List<Item> dragons;

  public int selectedHatId;
  public int selectedDressId;
  public int selectedHorseId;
  public int selectedDragonId;

  public Store() {
    selectedHatId = 0;
    selectedDressId = 0;
    selectedHorseId = 0; 
    selectedDragonId = 0;

    dresses = new List<Item>();
    dresses.Add( new Item( "dress 0", 0, true, true ) );
    dresses.Add( new Item( "dress 1", 15 ) );
    dresses.Add( new Item( "dress 2", 50 ) );
    dresses.Add( new Item( "dress 3", 125 ) );

    hats = new List<Item>();
    hats.Add( new Item( "hat 0", 0, true, true ) );
    hats.Add( new Item( "hat 1", 50 ) );
    hats.Add( new Item( "hat 2", 90 ) );
    hats.Add( new Item( "hat 3", 150 ) );
    hats.Add( new Item( "hat 4", 300 ) );

    horses = new List<Item>();
    horses.Add( new Item( "horses 0", 0, true, true ) );
    horses.Add( new Item( "horses 1", 75 ) );
    horses.Add( new Item( "horses 2", 250 ) );
    horses.Add( new Item( "horses 3", 400 ) );

    dragons = new List<Item>();
    dragons.Add( new Item( "dragon 0", 0, true, true ) );
    dragons.Add( new Item( "dragon 1", 100 ) );
    dragons.Add( new Item( "dragon 2", 250 ) );
    dragons.Add( new Item( "dragon 3", 400 ) );
  }
}
