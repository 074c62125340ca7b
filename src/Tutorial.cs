/*
 * Runs a scripted three-step tutorial over the level: swipe up, then swipe down, then press jump,
 * and finally hands over to the tutorial panel. Start launches MoveUp, and each step coroutine
 * starts the next when it ends, so the steps always run in that order. Each step freezes the
 * player through the shared PlayerBehaviour.pb instance and animates a finger hint. It then waits
 * until On_Swipe or JumpButton sets the step's completion flag. tutorialStarted opens swipe input
 * only while a step waits, and swipesAllowed shuts swipes off for the rest of the tutorial once
 * the jump step begins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;
using static ShaderTransitions;

public class Tutorial : MonoBehaviour
{
    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject tutorialPanel;
    public GameObject finger;
    public GameObject swipeLine;
    public Sprite groundWithLinesSprite;

    bool swipesAllowed = true;
    /// <summary>
    /// True only while a step coroutine has the player frozen and waits for input, so swipes are
    /// ignored in the gaps between steps.
    /// </summary>
    private bool tutorialStarted = false;

    /// <summary>
    /// Set by On_Swipe and JumpButton and polled by the step coroutines; each also gates the next
    /// step, as down swipes count only after the up step and jumps only after the down step.
    /// </summary>
    public bool moveUpComplete;
    public bool moveDownComplete;
    public bool jumpComplete;

    private void Awake()
    {
        Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        GameObject mapObject = GameObject.Find("Farm");

        // Pins the map's x to the world x of the screen's bottom-left corner so it starts flush
        // with the left edge; y and z are kept.
        mapObject.transform.position = new Vector3(cam.ScreenToWorldPoint(Vector3.zero).x, mapObject.transform.position.y, mapObject.transform.position.z);

        // Hides two children of the canvas's first child, picked by index, so reordering that
        // hierarchy changes what is hidden.
        GameObject.Find("GameCanvas").transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
        GameObject.Find("GameCanvas").transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
    }

    private void Start()
    {
        // Only the first step starts here; MoveUp chains MoveDown, which chains Jump.
        StartCoroutine(MoveUp());
    }

    private void OnEnable()
    {
        // Handlers are removed on both disable and destroy; removing a delegate that is no longer
        // attached does nothing for a C# event, so the second removal does not fail.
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
        // Swipes are ignored during a lane change and between steps.
        if (!PlayerBehaviour.pb.isChangingLine && tutorialStarted)
        {
            if (swipesAllowed)
            {
                // The lock is taken before the direction is checked, so any swipe, even a sideways
                // one, blocks further swipes until EasyTouch_On_SwipeEnd clears it.
                PlayerBehaviour.pb.isChangingLine = true;

                // A down swipe made before the up step is done moves nothing.
                if (gesture.swipe == EasyTouch.SwipeDirection.Down && moveUpComplete)
                {
                    if (moveUpComplete)
                    {
                        moveDownComplete = true;
                    }
                    PlayerBehaviour.pb.MoveDown();
                }
                else if (gesture.swipe == EasyTouch.SwipeDirection.Up)
                {
                    if (!moveUpComplete)
                    {
                        moveUpComplete = true;
                        // The up step is over, so a down swipe before the down step is ignored.
                        tutorialStarted = false;
                    }
                    // Up swipes still move the player during later steps, but only the first one
                    // counts toward the tutorial.
                    PlayerBehaviour.pb.MoveUp();
                }
            }
        }
    }

    void EasyTouch_On_SwipeEnd(Gesture gesture)
    {
        // Releases the lock taken in On_Swipe so the next swipe can change lane.
        PlayerBehaviour.pb.isChangingLine = false;
    }

    public IEnumerator MoveUp()
    {
        // WaitForSeconds uses scaled time, so pausing with Time.timeScale at 0 also holds the
        // tutorial's timing.
        yield return new WaitForSeconds(5f);

        finger.transform.position = new Vector2(finger.transform.position.x, -1.5f);
        finger.SetActive(true);
        // The speed is saved to be restored after the step. The player is stopped by the flag, the
        // speed and a zero animation time scale together.
        float oldSpeed = PlayerBehaviour.pb.currentSpeed;
        PlayerBehaviour.pb.isMoving = false;
        PlayerBehaviour.pb.currentSpeed = 0f;
        PlayerBehaviour.pb.animationController.timeScale = 0f;

        tutorialStarted = true;

        // Each pass slides the finger from y -1.5 to 2 over 1.5 s while the trail moves from -1.75
        // to -1.49 and grows from 0.03 to 0.42 in y. The finger then snaps back in 0.3 s, so one
        // pass takes 1.8 s.
        while (!moveUpComplete)
        {
            swipeLine.transform.position = new Vector2(swipeLine.transform.position.x, -1.75f);
            swipeLine.transform.localScale = new Vector3(swipeLine.transform.localScale.x, 0.03f, swipeLine.transform.localScale.z);
            swipeLine.SetActive(true);
            finger.transform.DOMoveY(2f, 1.5f);
            swipeLine.transform.DOMoveY(-1.49f, 1.5f);
            swipeLine.transform.DOScaleY(0.42f, 1.5f);

            if (moveUpComplete)
            {
                break;
            }

            yield return new WaitForSeconds(1.5f);

            finger.transform.DOMoveY(-1.5f, 0.3f);
            swipeLine.SetActive(false);

            // Checking after the 1.5 s wait lets a swipe made during the hint end the loop without
            // the snap-back pause.
            if (moveUpComplete)
            {
                break;
            }

            yield return new WaitForSeconds(0.3f);
        }

        // Undoes the freeze and closes input for the 3 s gap before the down step.
        PlayerBehaviour.pb.animationController.timeScale = 1f;
        PlayerBehaviour.pb.isMoving = true;
        PlayerBehaviour.pb.currentSpeed = oldSpeed;
        tutorialStarted = false;
        finger.SetActive(false);
        swipeLine.SetActive(false);
        StartCoroutine(MoveDown());
    }

    public IEnumerator MoveDown()
    {
        yield return new WaitForSeconds(3f);

        // Mirrors MoveUp, but the finger starts at the top (y 2) and the lead-in is 3 s.
        finger.transform.position = new Vector2(finger.transform.position.x, 2f);
        finger.SetActive(true);
        float oldSpeed = PlayerBehaviour.pb.currentSpeed;
        PlayerBehaviour.pb.isMoving = false;
        PlayerBehaviour.pb.currentSpeed = 0f;
        PlayerBehaviour.pb.animationController.timeScale = 0f;

        tutorialStarted = true;

        // The finger moves from y 2 down to -1.5 while the trail moves from 1.69 to -1.53 and
        // scales to 0.45 in y.
        while (!moveDownComplete)
        {
            swipeLine.transform.position = new Vector2(swipeLine.transform.position.x, 1.69f);
            swipeLine.transform.localScale = new Vector3(swipeLine.transform.localScale.x, 0.03f, swipeLine.transform.localScale.z);
            swipeLine.SetActive(true);
            finger.transform.DOMoveY(-1.5f, 1.5f);
            swipeLine.transform.DOMoveY(-1.53f, 1.5f);
            swipeLine.transform.DOScaleY(0.45f, 1.5f);

            if (moveDownComplete)
            {
                break;
            }

            yield return new WaitForSeconds(1.5f);

            finger.transform.DOMoveY(2f, 0.3f);
            swipeLine.SetActive(false);

            if (moveDownComplete)
            {
                break;
            }

            yield return new WaitForSeconds(0.3f);
        }

        PlayerBehaviour.pb.isMoving = true;
        PlayerBehaviour.pb.animationController.timeScale = 1f;
        PlayerBehaviour.pb.currentSpeed = oldSpeed;
        finger.SetActive(false);
        swipeLine.SetActive(false);
        // On_Swipe does not clear tutorialStarted after a down swipe, so it stays true until here.
        tutorialStarted = false;
        StartCoroutine(Jump());
    }

    public IEnumerator Jump()
    {
        yield return new WaitForSeconds(3f);

        // From here swipes are ignored; only JumpButton can finish the tutorial.
        swipesAllowed = false;

        Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // x is the world position 15% of the screen width in from the left edge (162 px on a 1080
        // px wide screen), y is 4, and the 180° z rotation turns the finger upside down.
        finger.transform.position = new Vector3(cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.15f, 0f, 0f)).x, 4f, finger.transform.position.z);
        finger.transform.rotation = Quaternion.Euler(0f, 0f, 180f);

        finger.SetActive(true);

        float oldSpeed = PlayerBehaviour.pb.currentSpeed;
        PlayerBehaviour.pb.isMoving = false;
        PlayerBehaviour.pb.currentSpeed = 0f;
        PlayerBehaviour.pb.animationController.timeScale = 0f;

        tutorialStarted = true;

        // The finger bobs between y 4 and 2 until JumpButton sets jumpComplete.
        while (!jumpComplete)
        {
            finger.transform.DOMoveY(2f, 1.5f);

            if (jumpComplete)
            {
                break;
            }

            yield return new WaitForSeconds(1.5f);

            finger.transform.DOMoveY(4f, 0.3f);

            if (jumpComplete)
            {
                break;
            }

            yield return new WaitForSeconds(0.3f);
        }

        PlayerBehaviour.pb.isMoving = true;
        PlayerBehaviour.pb.animationController.timeScale = 1f;
        PlayerBehaviour.pb.currentSpeed = oldSpeed;
        finger.SetActive(false);

        // The coroutine jumps again once the player runs. The tutorial is recorded as finished 3 s
        // before the panel appears, so leaving during the ending still counts it as done.
        PlayerBehaviour.pb.MakeJump();
        GameSettings.SetFinishedTutorialAsTrue();

        yield return new WaitForSeconds(2f);

        // After 2 s the player stops and the non-looping "End" animation is set on track 0; 1 s
        // later the game UI is swapped for the tutorial panel.
        PlayerBehaviour.pb.isMoving = false;
        PlayerBehaviour.pb.currentSpeed = 0f;
        PlayerBehaviour.pb.animationController.state.SetAnimation(0, "End", false);

        yield return new WaitForSeconds(1f);

        gamePanel.SetActive(false);
        tutorialPanel.SetActive(true);
    }

    public void JumpButton()
    {
        // Before the down step is done the button still jumps but does not count; tutorialStarted
        // is not checked here.
        if (moveDownComplete)
        {
            jumpComplete = true;
        }

        PlayerBehaviour.pb.MakeJump();
    }

    public void MenuButton()
    {
        // PauseButton sets the time scale to 0, and Time.timeScale is global across scenes, so it
        // is restored before leaving.
        Time.timeScale = 1f;

        AudioController.PlaySound("Button - Click");

        // Level progress goes back to 0 on return to the menu.
        GameSettings.lastPlayedLevel = 0;
        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.MainMenu, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);

        pausePanel.SetActive(false);
        tutorialPanel.SetActive(false);
    }

    public void PauseButton()
    {
        AudioController.PlaySound("Button - Click");

        // A zero time scale also halts the tutorial's WaitForSeconds timers until ResumeButton.
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
    }

    public void ResumeButton()
    {
        AudioController.PlaySound("Button - Click");

        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }

    public void GoButton()
    {
        AudioController.PlaySound("Button - Click");

        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Level, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
        tutorialPanel.SetActive(false);
    }

    public void StoreFromLevelCompleteButton()
    {
        Time.timeScale = 1f;

        AudioController.PlaySound("Button - Click");
        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.Store, SceneLoader.TransitionMethod.Default, SceneToSceneEffects.Default);
        // Stores Level as lastScene, the same value UIManager sets for this button.
        GameSettings.lastScene = SceneLoader.Scenes.Level;
    }
}
