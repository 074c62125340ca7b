using UnityEngine;

/// <summary>
/// Coins and lives of the current run, kept as a single instance in gm.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gm;

    public int currentCoins;

    // One icon in UIManager.livesPanel for each life.
    private int lives = 3;

    private void Awake()
    {
        if (gm == null)
        {
            gm = this;
        }
        else if (gm != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        StartCoroutine(UIManager.uim.ShowLevelNumber());
    }

    /// <summary>
    /// Hides one life icon; the last one stops the runner and ends the game.
    /// </summary>
    public void ReduceLives()
    {
        lives--;
        UIManager.uim.livesPanel.transform.GetChild(lives).gameObject.SetActive(false);

        if (lives == 0)
        {
            PlayerBehaviour.pb.isMoving = false;
            PlayerBehaviour.pb.currentSpeed = 0;
            UIManager.uim.GameOver();
        }
    }

    /// <summary>
    /// The run's coins join the total, and the panel counts up from the old total.
    /// </summary>
    public void LevelComplete()
    {
        int oldCoinsNumber = GameSettings.GetCoinsNumber();
        GameSettings.AddCoins(currentCoins);
        UIManager.uim.LevelComplete(oldCoinsNumber, currentCoins);
    }
}
