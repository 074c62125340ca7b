/*
 * Runs a store screen where the player spends coins on dresses, hats, horses and dragons and
 * equips the ones they own. Buy and select handlers change the Item flags in
 * Initialiser.instance.gameSave.store and call GameSave.Save(). The Refresh methods then rebuild
 * each tile's visible state from those flags and the current coin count alone. The selected*Id
 * fields remember which index is equipped in each category, so a select call can switch the old
 * tile off before switching the new one on. The scroll buttons page through dresses, then hats,
 * then horses or dragons, depending on GameSettings.useHorses.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{   
    /// <summary>
    /// Child 1 of this panel holds the Text that RefreshDressesPanel fills with the coin total.
    /// </summary>
    public GameObject coinsPanel;
    [Space(10)]
    public GameObject dressesPanel;
    public GameObject hatsPanel;
    /// <summary>
    /// Horse and dragon tiles use children 2, 3 and 4 for the same three states that dress and hat
    /// tiles keep in children 0, 1 and 2.
    /// </summary>
    public GameObject horsesPanel;
    public GameObject dragonsPanel;
    [Space(10)]
    public GameObject ScrollRightButtonObject;
    public GameObject ScrollLeftButtonObject;

    /// <summary>
    /// A Refresh method overwrites these with the index whose isCelected flag is set. If no item in
    /// a category has the flag, the value stays as serialized (0 by default), and the next select
    /// call clears that index.
    /// </summary>
    public int selectedDressId;
    public int selectedHatId;
    public int selectedHorseId;
    public int selectedDragonId;

    //DRESSES, HATS AND HORSES BUY AND SELECT
    //DRESSES, HATS AND HORSES BUY AND SELECT
    //DRESSES, HATS AND HORSES BUY AND SELECT

    void Start()
    {
        // Opens on the dresses page and draws every panel from the saved store.
        RefreshPanels();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }

    public void BackButton()
    {
        // Goes back to the main menu when that was the previous scene. Otherwise it goes to the
        // level if the tutorial is finished, or to the tutorial if not.
        if(GameSettings.lastScene == SceneLoader.Scenes.MainMenu)
        {
            SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.MainMenu);
        }
        else
        {
            if(GameSettings.finishedTutorial)
            {
                SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Level);
            }
            else
            {
                SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Tutorial);
            }
        }
    }

    /// <summary>
    /// Buys the dress only when its price is at most the coin total; for example, a price of 100
    /// with 100 coins succeeds and leaves 0 coins. A bought dress is not equipped automatically.
    /// </summary>
    public void BuyDressButton(int dressId)
    {
        Item dress = Initialiser.instance.gameSave.store.dresses[dressId];

        if(dress.price <= GameSettings.GetCoinsNumber())
        {
            dress.isBought = true;

            // AddCoins is given the negated price, so the total drops by that amount.
            GameSettings.AddCoins(-dress.price);
            GameSave.Save();

            // Every panel is redrawn, because the lower coin total can make price buttons in other
            // categories unaffordable. Only RefreshDressesPanel rewrites the coin text.
            RefreshDressesPanel();
            RefreshHatsPanel();
            RefreshHorsesPanel();
            RefreshDragonsPanel();
        }
    }
    /// <summary>
    /// Same flow as BuyDressButton, using the hats array.
    /// </summary>
    public void BuyHatButton(int hatId)
    {
        Item hat = Initialiser.instance.gameSave.store.hats[hatId];

        if(hat.price <= GameSettings.GetCoinsNumber())
        {
            hat.isBought = true;

            GameSettings.AddCoins(-hat.price);
            GameSave.Save();

            RefreshDressesPanel();
            RefreshHatsPanel();
            RefreshHorsesPanel();
            RefreshDragonsPanel();
        }
    }
    /// <summary>
    /// Same flow as BuyDressButton, using the horses array.
    /// </summary>
    public void BuyHorseButton(int horseId)
    {
        Item horse = Initialiser.instance.gameSave.store.horses[horseId];

        if(horse.price <= GameSettings.GetCoinsNumber())
        {
            horse.isBought = true;

            GameSettings.AddCoins(-horse.price);
            GameSave.Save();

            RefreshDressesPanel();
            RefreshHatsPanel();
            RefreshHorsesPanel();
            RefreshDragonsPanel();
        }
    }

    /// <summary>
    /// The order matters: the old selection is cleared through selectedDressId before that field is
    /// changed. If dressId already equals the current selection, the tile is cleared and then
    /// selected again, so it ends up selected.
    /// </summary>
    public void SelectDressButton(int dressId)
    {
        Initialiser.instance.gameSave.store.dresses[selectedDressId].isCelected = false;

        // Returns the previous tile to its owned-but-not-selected look.
        dressesPanel.transform.GetChild(selectedDressId).GetChild(1).gameObject.SetActive(true);
        dressesPanel.transform.GetChild(selectedDressId).GetChild(2).gameObject.SetActive(false);

        selectedDressId = dressId;
        // The store keeps its own selected index alongside the per-item isCelected flag, and both
        // are saved.
        Initialiser.instance.gameSave.store.selectedDressId = dressId;

        Initialiser.instance.gameSave.store.dresses[selectedDressId].isCelected = true;
        
        dressesPanel.transform.GetChild(selectedDressId).GetChild(1).gameObject.SetActive(false);
        dressesPanel.transform.GetChild(selectedDressId).GetChild(2).gameObject.SetActive(true);

        GameSave.Save();
    }
    /// <summary>
    /// Same sequence as SelectDressButton, on the hats array and panel.
    /// </summary>
    public void SelectHatButton(int hatId)
    {
        Initialiser.instance.gameSave.store.hats[selectedHatId].isCelected = false;

        hatsPanel.transform.GetChild(selectedHatId).GetChild(1).gameObject.SetActive(true);
        hatsPanel.transform.GetChild(selectedHatId).GetChild(2).gameObject.SetActive(false);

        selectedHatId = hatId;
        Initialiser.instance.gameSave.store.selectedHatId = hatId;

        Initialiser.instance.gameSave.store.hats[selectedHatId].isCelected = true;

        hatsPanel.transform.GetChild(selectedHatId).GetChild(1).gameObject.SetActive(false);
        hatsPanel.transform.GetChild(selectedHatId).GetChild(2).gameObject.SetActive(true);

        GameSave.Save();
    }
    /// <summary>
    /// Same sequence as SelectDressButton, but horse tiles switch children 3 and 4 instead of 1 and
    /// 2.
    /// </summary>
    public void SelectHorseButton(int horseId)
    {
        Initialiser.instance.gameSave.store.horses[selectedHorseId].isCelected = false;

        horsesPanel.transform.GetChild(selectedHorseId).GetChild(3).gameObject.SetActive(true);
        horsesPanel.transform.GetChild(selectedHorseId).GetChild(4).gameObject.SetActive(false);

        selectedHorseId = horseId;
        Initialiser.instance.gameSave.store.selectedHorseId = horseId;

        Initialiser.instance.gameSave.store.horses[selectedHorseId].isCelected = true;

        horsesPanel.transform.GetChild(selectedHorseId).GetChild(3).gameObject.SetActive(false);
        horsesPanel.transform.GetChild(selectedHorseId).GetChild(4).gameObject.SetActive(true);

        GameSave.Save();
    }

    /// <summary>
    /// Resets paging to the first page, with dresses visible and only the right arrow shown, then
    /// redraws all four categories.
    /// </summary>
    void RefreshPanels()
    {
        dressesPanel.SetActive(true);
        hatsPanel.SetActive(false);
        horsesPanel.SetActive(false);

        ScrollRightButtonObject.SetActive(true);
        ScrollLeftButtonObject.SetActive(false);

        RefreshDressesPanel();
        RefreshHatsPanel();
        RefreshHorsesPanel();
        RefreshDragonsPanel();
    }
    /// <summary>
    /// Also writes the coin total into coinsPanel. The loop bound covers exactly four dresses,
    /// indices 0 to 3, so the store array and the panel need at least four entries each.
    /// </summary>
    void RefreshDressesPanel()
    {
        coinsPanel.transform.GetChild(1).GetComponent<Text>().text = "" + GameSettings.GetCoinsNumber();

        for(int i = 0; i <= 3; i++)
        {
            Item dress = Initialiser.instance.gameSave.store.dresses[i];

            Transform dressObject = dressesPanel.transform.GetChild(i);

            // Each tile ends in one of three states: not bought (price shown), bought but not
            // selected, or selected.
            if(!dress.isBought)
            {
                GameObject priceObject = dressObject.GetChild(0).gameObject;
                priceObject.SetActive(true);
                priceObject.transform.GetChild(0).GetComponent<Text>().text = "" + dress.price;
                
                // An unaffordable item keeps its price visible but its button is made
                // non-interactable; for example, a price of 150 with 100 coins disables the
                // button.
                if(dress.price > GameSettings.GetCoinsNumber())
                {
                    priceObject.GetComponent<Button>().interactable = false;
                }
                else
                {
                    priceObject.GetComponent<Button>().interactable = true;
                }

                dressObject.GetChild(1).gameObject.SetActive(false);
                dressObject.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                if(!dress.isCelected)
                {
                    dressObject.GetChild(0).gameObject.SetActive(false);
                    dressObject.GetChild(1).gameObject.SetActive(true);
                    dressObject.GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    dressObject.GetChild(0).gameObject.SetActive(false);
                    dressObject.GetChild(1).gameObject.SetActive(false);
                    dressObject.GetChild(2).gameObject.SetActive(true);

                    // Sets the cached selection from the saved flags, so later select calls clear
                    // the right tile.
                    selectedDressId = i;
                }
            }
        }
    }
    void RefreshHatsPanel()
    {
        // Hats loop over indices 0 to 4, so five tiles and five store entries are expected.
        for(int i = 0; i <= 4; i++)
        {
            Item hat = Initialiser.instance.gameSave.store.hats[i];

            Transform hatObject = hatsPanel.transform.GetChild(i);

            if(!hat.isBought)
            {
                GameObject priceObject = hatObject.GetChild(0).gameObject;
                priceObject.SetActive(true);
                priceObject.transform.GetChild(0).GetComponent<Text>().text = "" + hat.price;
                
                if(hat.price > GameSettings.GetCoinsNumber())
                {
                    priceObject.GetComponent<Button>().interactable = false;
                }
                else
                {
                    priceObject.GetComponent<Button>().interactable = true;
                }

                hatObject.GetChild(1).gameObject.SetActive(false);
                hatObject.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                if(!hat.isCelected)
                {
                    hatObject.GetChild(0).gameObject.SetActive(false);
                    hatObject.GetChild(1).gameObject.SetActive(true);
                    hatObject.GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    hatObject.GetChild(0).gameObject.SetActive(false);
                    hatObject.GetChild(1).gameObject.SetActive(false);
                    hatObject.GetChild(2).gameObject.SetActive(true);
                    
                    selectedHatId = i;
                }
            }
        }
    }
    void RefreshHorsesPanel()
    {
        // Four horses, indices 0 to 3. The price button is child 2 here rather than child 0.
        for(int i = 0; i <= 3; i++)
        {
            Item horse = Initialiser.instance.gameSave.store.horses[i];

            Transform horseObject = horsesPanel.transform.GetChild(i);

            if(!horse.isBought)
            {
                GameObject priceObject = horseObject.GetChild(2).gameObject;
                priceObject.SetActive(true);
                priceObject.transform.GetChild(0).GetComponent<Text>().text = "" + horse.price;
                
                if(horse.price > GameSettings.GetCoinsNumber())
                {
                    priceObject.GetComponent<Button>().interactable = false;
                }
                else
                {
                    priceObject.GetComponent<Button>().interactable = true;
                }

                horseObject.GetChild(3).gameObject.SetActive(false);
                horseObject.GetChild(4).gameObject.SetActive(false);
            }
            else
            {
                if(!horse.isCelected)
                {
                    horseObject.GetChild(2).gameObject.SetActive(false);
                    horseObject.GetChild(3).gameObject.SetActive(true);
                    horseObject.GetChild(4).gameObject.SetActive(false);
                }
                else
                {
                    horseObject.GetChild(2).gameObject.SetActive(false);
                    horseObject.GetChild(3).gameObject.SetActive(false);
                    horseObject.GetChild(4).gameObject.SetActive(true);

                    selectedHorseId = i;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same tile layout as the horse panel, with children 2 to 4, over dragon indices 0 to
    /// 3.
    /// </summary>
    void RefreshDragonsPanel()
    {
        for(int i = 0; i <= 3; i++)
        {
            Item dragon = Initialiser.instance.gameSave.store.dragons[i];

            Transform dragonObject = dragonsPanel.transform.GetChild(i);

            if(!dragon.isBought)
            {
                GameObject priceObject = dragonObject.GetChild(2).gameObject;
                priceObject.SetActive(true);
                priceObject.transform.GetChild(0).GetComponent<Text>().text = "" + dragon.price;
                
                if(dragon.price > GameSettings.GetCoinsNumber())
                {
                    priceObject.GetComponent<Button>().interactable = false;
                }
                else
                {
                    priceObject.GetComponent<Button>().interactable = true;
                }

                dragonObject.GetChild(3).gameObject.SetActive(false);
                dragonObject.GetChild(4).gameObject.SetActive(false);
            }
            else
            {
                if(!dragon.isCelected)
                {
                    dragonObject.GetChild(2).gameObject.SetActive(false);
                    dragonObject.GetChild(3).gameObject.SetActive(true);
                    dragonObject.GetChild(4).gameObject.SetActive(false);
                }
                else
                {
                    dragonObject.GetChild(2).gameObject.SetActive(false);
                    dragonObject.GetChild(3).gameObject.SetActive(false);
                    dragonObject.GetChild(4).gameObject.SetActive(true);

                    selectedDragonId = i;
                }
            }
        }
    }

    /// <summary>
    /// From the dresses page, moves to hats and shows the left arrow. From any other page it
    /// assumes hats is showing and moves to the last page, which is horses or dragons by useHorses,
    /// then hides the right arrow since there is no further page.
    /// </summary>
    public void ScrollRightButton()
    {
        if(dressesPanel.activeSelf)
        {
            dressesPanel.SetActive(false);
            hatsPanel.SetActive(true);

            ScrollLeftButtonObject.SetActive(true);
        }
        else
        {
            hatsPanel.SetActive(false);

            if(GameSettings.useHorses)
            {
                horsesPanel.SetActive(true);
            }
            else
            {
                dragonsPanel.SetActive(true);
            }

            ScrollRightButtonObject.SetActive(false);
        }
    }
    /// <summary>
    /// From the last page, hides both the horse and dragon panels whichever one is active, returns
    /// to hats and brings back the right arrow. From hats, returns to dresses and hides the left
    /// arrow.
    /// </summary>
    public void ScrollLeftButton()
    {
        if(horsesPanel.activeSelf || dragonsPanel.activeSelf)
        {
            horsesPanel.SetActive(false);
            dragonsPanel.SetActive(false);
            hatsPanel.SetActive(true);

            ScrollRightButtonObject.SetActive(true);
        }
        else
        {
            hatsPanel.SetActive(false);
            dressesPanel.SetActive(true);

            ScrollLeftButtonObject.SetActive(false);
        }
    }
}
