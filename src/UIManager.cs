/*
 * Drives the in-level UI and forwards player input to the shared PlayerBehaviour.pb instance.
 * Swipes and the move buttons act only while the player is moving and not already changing lane;
 * isChangingLine is the lock that swipe end clears. LevelComplete advances
 * GameSettings.lastPlayedLevel, shows the level-complete panel and counts the coin total up. The
 * panel buttons then load the next level, the menu or the store through SceneLoader. The static
 * uim field exposes the first instance to other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ShaderTransitions;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first UIManager to wake; later copies destroy their own GameObject in Awake.
    /// </summary>
    public static UIManager uim;

    public GameObject gamePanel;
    public GameObject livesPanel;
    public GameObject coinsPanel;
    public GameObject levelCompletePanel;
    public GameObject gameOverPanel;
    public GameObject pausePanel;

    public Text levelNumberText;
    public Text coinsText;
    public Sprite groundWithLinesSprite;

    private void Awake()
    {
        if (uim == null)
        {
            uim = this;
        }
        else if (uim != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // Rewritten every frame from GameManager.gm, so the label follows coin changes without
        // explicit update calls.
        coinsText.text = "" + GameManager.gm.currentCoins;

        // R writes 0 to the finishedTutorial PlayerPrefs key and then calls
        // GameSettings.UpdateSettings.
        if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.Log("finished level seted false");
            PlayerPrefs.SetInt("finishedTutorial", 0);
            GameSettings.UpdateSettings();
        }
    }

    private void OnEnable()
    {
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
    }
    private void OnDisable()
    {
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
    }

    private void OnDestroy()
    {
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
    }

    public void On_Swipe(Gesture gesture)
    {
        // Unlike the tutorial handler, input requires the player to be moving, so swipes do
        // nothing while the player is stopped.
        if (!PlayerBehaviour.pb.isChangingLine)
        {
            if (PlayerBehaviour.pb.isMoving)
            {
                // Locked before the direction check, so any swipe blocks the next until
                // EasyTouch_On_SwipeEnd.
                PlayerBehaviour.pb.isChangingLine = true;

                if (gesture.swipe == EasyTouch.SwipeDirection.Down)
                {
                    PlayerBehaviour.pb.MoveDown();
                }
                else if (gesture.swipe == EasyTouch.SwipeDirection.Up)
                {
                    PlayerBehaviour.pb.MoveUp();
                }
            }
        }
    }

    void EasyTouch_On_SwipeEnd(Gesture gesture)
    {
        PlayerBehaviour.pb.isChangingLine = false;
    }

    public void LevelComplete(int oldCoinsNumber, int coinsToAdd)
    {
        gamePanel.SetActive(false);
        // Advanced before the panel opens, so ShowLevelNumber and NextLevelButton see the next
        // level's index.
        GameSettings.lastPlayedLevel += 1;

        levelCompletePanel.SetActive(true);

        StartCoroutine(LevelCompleteAnimation(oldCoinsNumber, coinsToAdd));
    }

    /// <summary>
    /// Simula el movimiento de la suma de monedas obtenidas en cada nivel
    /// </summary>
    IEnumerator LevelCompleteAnimation(int oldCoinsNumber, int coinsToAdd)
    {
        // The coin label is the fourth child of the panel's first child, found by index.
        Text levelCompleteCoinsText = levelCompletePanel.transform.GetChild(0).GetChild(3).GetComponent<Text>();
        levelCompleteCoinsText.text = "Coins: " + oldCoinsNumber;

        // Counts up one coin per 0.05 s of scaled time: an old total of 10 with 3 to add shows 10,
        // 11, 12, 13 over 0.15 s. Zero or negative coinsToAdd leaves the old total.
        for (int count = 1; count <= coinsToAdd; count++)
        {
            levelCompleteCoinsText.text = "Coins: " + (oldCoinsNumber + count);
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void GameOver()
    {
        gamePanel.SetActive(false);
        gameOverPanel.SetActive(true);
    }

    public IEnumerator ShowLevelNumber()
    {
        // lastPlayedLevel is shown one higher, so 0 displays "Level 1"; the caller must run this
        // through StartCoroutine.
        levelNumberText.text = "Level " + (GameSettings.lastPlayedLevel + 1);
        levelNumberText.gameObject.SetActive(true);

        yield return new WaitForSeconds(3f);

        levelNumberText.gameObject.SetActive(false);
    }

    public void JumpButton()
    {
        PlayerBehaviour.pb.MakeJump();
    }

	public void NextLevelButton()
	{
        AudioController.PlaySound("Button - Click");

		// Only exactly 10 leads to the menu. Finishing the level shown as "Level 10" turns 9 into
		// 10 in LevelComplete, so this button then goes to MainMenu.
		if(GameSettings.lastPlayedLevel != 10) 
		{
			SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Level, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
		}
		else 
		{
			SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.MainMenu, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
		}

		levelCompletePanel.SetActive(false);
	}

	public void RestartButton()
	{
        AudioController.PlaySound("Button - Click");

		SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Level, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
		gameOverPanel.SetActive(false);
	}

	public void MenuButton()
	{
        AudioController.PlaySound("Button - Click");

		// Progress and time scale are reset before leaving, and lastScene records MainMenu.
		GameSettings.lastPlayedLevel = 0;
        Time.timeScale = 1f;
        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.MainMenu, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
        GameSettings.lastScene = SceneLoader.Scenes.MainMenu;
    }

    public void PauseButton()
    {
        AudioController.PlaySound("Button - Click");

        // A zero time scale halts scaled-time waits, such as the coin count-up, until
        // ResumeButton.
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
    }

    public void ResumeButton()
    {
        AudioController.PlaySound("Button - Click");

        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }

    public void StoreFromLevelCompleteButton()
    {
        Time.timeScale = 1f;

        AudioController.PlaySound("Button - Click");
        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Store, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
        GameSettings.lastScene = SceneLoader.Scenes.Level;

        // Starts the GameBackground music as the store loads.
        AudioController.PlayMusic("GameBackground");
    }

    public void MoveUpButton()
    {
        // Same moving and lock checks as On_Swipe, for the on-screen buttons.
        if (!PlayerBehaviour.pb.isChangingLine)
        {
            if (PlayerBehaviour.pb.isMoving)
            {
                PlayerBehaviour.pb.isChangingLine = true;
                PlayerBehaviour.pb.MoveUp();
            }
        }
    }

    public void MoveDownButton()
    {
        if (!PlayerBehaviour.pb.isChangingLine)
        {
            if (PlayerBehaviour.pb.isMoving)
            {
                PlayerBehaviour.pb.isChangingLine = true;
                PlayerBehaviour.pb.MoveDown();
            }
        }
    }
}
