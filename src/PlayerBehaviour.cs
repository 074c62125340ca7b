/*
 * Runs a lane-switching runner character on 2D physics, held as the single static instance `pb`.
 * Start places the player and its ground left of the middle lane and tweens both into view; when
 * the ground tween finishes, movement begins and Update raises the speed toward maxSpeed. MoveUp,
 * MoveDown and MakeJump all need isGrounded: a jump clears it, and touching the object named
 * "PlayerGround" sets it again. Each trigger compares the other object's ObjectInfo.currentLine
 * with the player's lane to decide coin pickups, obstacle hits, jump-over praise and the level
 * finish. The horse skin, hat and dress come from the saved store choices.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static PlayerBehaviour pb;

    public GameObject shadow;
    public LayerMask collidingLayers;
    public GameObject ground;

    #region AnimationController
    [HideInInspector]
    public SkeletonAnimation animationController;
    #endregion

    /// <summary>
    /// True while a lane-change tween runs; during that time, coins in any lane are collected.
    /// </summary>
    public bool isChangingLine;
    public bool isMoving;
    public float maxSpeed;
    public float acceleration;
    public float currentSpeed;
    public float jumpForse;
    public float rayLength;
    public Vector3 backLinePosition;
    public Vector3 middleLinePosition;
    public Vector3 frontLinePosition;

    private Rigidbody2D playerRB;
    private Collider2D lastHittedObject;
    /// <summary>
    /// The player's lane, compared with ObjectInfo.currentLine in every trigger check.
    /// </summary>
    private Line currentLine;
    private bool isGrounded;
    /// <summary>
    /// Set when passing an OverObstacle trigger in the player's lane and cleared on each landing,
    /// so praise applies only to that one jump.
    /// </summary>
    private bool playWellDone;

    public enum Line
    {
        None,
        Back,
        Middle,
        Front
    }

    public enum SortingLayer
    {
        FrontLinePlayer,
        FrontLine,
        MiddleLInePlayer,
        MiddleLine,
        BackLinePlayer,
        BackLine
    }

    void Awake()
    {
        if (pb == null)
        {
            pb = this;
        }
        else if (pb != this)
        {
            // Destroy is deferred to the end of the frame, so the component lookups below still
            // run on this object.
            Destroy(gameObject);
        }

        playerRB = GetComponent<Rigidbody2D>();
        // Child 0 holds the skeleton; its z position serves as a per-lane depth: 4 for back, 2 for
        // middle and 0 for front.
        animationController = transform.GetChild(0).GetComponent<SkeletonAnimation>();
    }

    void Start()
    {
        currentSpeed = 0;
        currentLine = Line.Middle;
        // The player's parent and the ground both start 5 units left of the middle lane, then
        // tween to x = 0 over 2 seconds.
        ground.transform.position = middleLinePosition - new Vector3(5, 0, 0);
        transform.parent.position = middleLinePosition - new Vector3(5, 0, 0);
        transform.GetChild(0).position = new Vector3(transform.position.x, transform.position.y, 2);
        isGrounded = true;
        isChangingLine = false;

        animationController.state.SetAnimation(0, "Start", false);
        animationController.state.AddAnimation(0, "Run", true, 0);

        isMoving = false;

        playWellDone = false;

        transform.parent.DOMoveX(0, 2).SetEase(Ease.InSine);
        // Only the ground tween's completion enables movement, at a starting speed of 3.
        ground.transform.DOMoveX(0, 2).SetEase(Ease.InSine).OnComplete(() =>
       {
           isMoving = true;
           currentSpeed = 3.0f;
       });

        SetCorrectAnimation();
    }

    void Update()
    {

        if (isMoving == true)
        {
            // Speed grows by acceleration per second. For example, with acceleration 0.5 it goes
            // from 3 to a maxSpeed of 6 in about 6 seconds. Because the check comes before the
            // add, the last frame can overshoot by one increment.
            if (currentSpeed < maxSpeed)
            {
                currentSpeed += acceleration * Time.deltaTime;
            }

            // Escape toggles pause only while moving, so it has no effect during the intro slide
            // or after the finish.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (UIManager.uim.pausePanel.activeSelf)
                {
                    UIManager.uim.ResumeButton();
                }
                else
                {
                    UIManager.uim.PauseButton();
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Landing restores grounding and the animation speed that MakeJump slowed to 0.8.
        if (coll.gameObject.name == "PlayerGround")
        {
            isGrounded = true;
            animationController.timeScale = 1;

            if (playWellDone)
            {
                // About half of praised landings play one of WellDone1 to WellDone4, because the
                // integer Random.Range excludes its upper bound.
                if(Random.Range(0,100) < 50)
                    AudioController.PlaySound(LanguageAudio.GetSoundByName("WellDone" + Random.Range(1, 5)));
            }

            playWellDone = false;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {

        if (coll.tag == "Coin")
        {
            // A coin in another lane still counts while a lane change is in progress.
            if (coll.GetComponent<ObjectInfo>().currentLine == currentLine || isChangingLine == true)
            {
                AudioController.PlaySound("CoinPickUp");
                GameManager.gm.currentCoins++;
                Destroy(coll.gameObject);
            }
        }
        else if (coll.tag == "Obstacle")
        {
            if (coll.GetComponent<ObjectInfo>().currentLine == currentLine)
            {
                // Speed drops to zero, and Update then accelerates it again from there.
                currentSpeed = 0;
                animationController.state.SetAnimation(0, "End", false);
                animationController.state.AddAnimation(0, "Run", true, 0);
                // Picks one of auch1 to auch5.
                AudioController.PlaySound("auch" + Random.Range(1, 6));
                GameManager.gm.ReduceLives();
                Vibration.Vibrate(400);

                // The obstacle must carry an Animator with a "playFade" trigger.
                coll.gameObject.GetComponent<Animator>().SetTrigger("playFade");
                playWellDone = false;
            }
        }else if(coll.tag == "OverObstacle")
        {
            // The OverObstacle collider is a child of the obstacle, so the lane is read from its
            // parent.
            if(coll.transform.parent.GetComponent<ObjectInfo>().currentLine == currentLine)
            {
                playWellDone = true;
            }
        }
        else if (coll.name == "FinishLine(Clone)")
        {
            // Clearing isMoving stops acceleration and disables both jumping and pausing.
            isMoving = false;
            UIManager.uim.gamePanel.SetActive(false);

            GameObject.Find("Main Camera").transform.DOMoveX(-1.3f, 1.5f).SetEase(Ease.Linear);

            // The trailing true makes the delay ignore Time.timeScale.
            DOVirtual.DelayedCall(1.5f, () => {

                AudioController.PlaySound("levelComplete");

                BalloonAnimation.canStartAnimation = true;

                animationController.state.SetAnimation(0, "End", false);

                currentSpeed = 0;


                transform.GetChild(1).gameObject.SetActive(true);

                AudioController.SetMusicVolume(0);

                // The victory sound and LevelComplete come 3.5 seconds after crossing the finish
                // line.
                DOVirtual.DelayedCall(2, () => {
                    AudioController.PlaySound(LanguageAudio.GetSoundByName("Victory"));
                    GameManager.gm.LevelComplete();
                });
            }, true);
        }
    }

    #region PlayerMovement
    public void MoveUp()
    {
        if (isGrounded)
        {
            isChangingLine = true;
            // Back is the top lane, so from there MoveUp only clears the flag.
            if (currentLine != Line.Back)
            {
                // Probe one unit straight up for anything on collidingLayers; a hit cancels the
                // lane change and clears isChangingLine.
                RaycastHit2D hit = Physics2D.Linecast(transform.position, transform.position + Vector3.up, collidingLayers);
                if (!hit)
                {
                    if (currentSpeed == 0)
                    {
                        animationController.state.SetAnimation(0, "Start", false);
                        animationController.state.AddAnimation(0, "Run", true, 0);
                    }

                    Vector3 newPos;

                    // Front moves to Middle and Middle moves to Back. Each step up sets a depth of
                    // 2 or 4 and shrinks the scale by 0.1; for example, going from scale 1.0 to
                    // 0.9 on reaching Back.
                    if (currentLine == Line.Front)
                    {
                        newPos = middleLinePosition;
                        currentLine = Line.Middle;
                        transform.GetChild(0).position = new Vector3(transform.position.x, transform.position.y, 2);
                        shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, 2);
                    }
                    else
                    {
                        newPos = backLinePosition;
                        currentLine = Line.Back;
                        transform.GetChild(0).position = new Vector3(transform.position.x, transform.position.y, 4);
                        shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, 4);
                    }

                    // isChangingLine stays true until this 0.2-second tween completes.
                    transform.DOMoveY(newPos.y, 0.2f).OnComplete(() => isChangingLine = false);
                    transform.DOScale(transform.localScale - new Vector3(0.1f, 0.1f, 0.1f), 0.2f);

                    shadow.transform.DOMoveY(newPos.y, 0.2f);
                    shadow.transform.DOScale(shadow.transform.localScale - new Vector3(0.1f, 0.1f, 0.1f), 0.2f);
                    // The ground snaps to the new lane at once while the player tweens there, so
                    // the landing surface is already in place.
                    ground.transform.position = newPos;
                }
                else
                {
                    isChangingLine = false;
                }
            }
            else
            {
                isChangingLine = false;
            }
        }
        else
        {
            isChangingLine = false;
        }
    }

    public void MoveDown()
    {
        if (isGrounded)
        {
            if (currentLine != Line.Front)
            {
                // Probes one unit straight down; a hit on collidingLayers cancels the move.
                RaycastHit2D hit = Physics2D.Linecast(transform.position, transform.position + Vector3.down, collidingLayers);

                if (!hit)
                {
                    if (currentSpeed == 0)
                    {
                        animationController.state.SetAnimation(0, "Start", false);
                        animationController.state.AddAnimation(0, "Run", true, 0);
                    }

                    Vector3 newPos;

                    // Back moves to Middle and Middle moves to Front. Each step down sets a depth
                    // of 2 or 0 and grows the scale by 0.1, which undoes the matching MoveUp step.
                    if (currentLine == Line.Back)
                    {
                        newPos = middleLinePosition;
                        currentLine = Line.Middle;
                        transform.GetChild(0).position = new Vector3(transform.position.x, transform.position.y, 2);
                        shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, 2);
                    }
                    else
                    {
                        newPos = frontLinePosition;
                        currentLine = Line.Front;
                        transform.GetChild(0).position = new Vector3(transform.position.x, transform.position.y, 0);
                        shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, 0);
                    }

                    transform.DOMoveY(newPos.y, 0.2f).OnComplete(() => isChangingLine = false);
                    transform.DOScale(transform.localScale + new Vector3(0.1f, 0.1f, 0.1f), 0.2f);

                    shadow.transform.DOMoveY(newPos.y, 0.2f);
                    shadow.transform.DOScale(shadow.transform.localScale + new Vector3(0.1f, 0.1f, 0.1f), 0.2f);
                    ground.transform.position = newPos;
                }
                else
                {
                    isChangingLine = false;
                }
            }
            else
            {
                isChangingLine = false;
            }
        }
        else
        {
            isChangingLine = false;
        }
    }

    public void MakeJump()
    {
        // Unlike lane changes, a jump also needs isMoving, so it is blocked during the intro and
        // after the finish.
        if (isGrounded == true && isMoving == true)
        {
            animationController.state.SetAnimation(0, "Jump", false);
            animationController.timeScale = 0.8f;
            animationController.state.AddAnimation(0, "Run", true, 0);

            // The force is scaled by lane; for example, a jumpForse of 500 gives 450 on Back, 500
            // on Middle and 550 on Front.
            switch (currentLine)
            {
                case Line.Back:

                    playerRB.AddForce(new Vector2(0, jumpForse * 0.9f));
                    break;

                case Line.Middle:

                    playerRB.AddForce(new Vector2(0, jumpForse));
                    break;

                case Line.Front:

                    playerRB.AddForce(new Vector2(0, jumpForse * 1.1f));
                    break;
            }

            // The shadow shrinks to half over 0.8 seconds, then doubles back to its starting scale
            // over another 0.8 seconds.
            shadow.transform.DOScale(shadow.transform.localScale * 0.5f, 0.8f).OnComplete(() =>
             shadow.transform.DOScale(shadow.transform.localScale * 2, 0.8f));

            // Prevents further jumps and lane changes until the collision with "PlayerGround".
            isGrounded = false;
        }
    }
    #endregion


    /// <summary>
    /// Maps the three saved store ids to Spine skins and attachments. Ids outside the listed cases
    /// leave the skeleton's current setup unchanged.
    /// </summary>
    void SetCorrectAnimation()
    {
        //horse
        switch (Initialiser.instance.gameSave.store.selectedHorseId)
        {
            case 0:
                animationController.skeleton.SetSkin("Original");
                break;
            case 1:
                animationController.skeleton.SetSkin("Brown");
                break;
            case 2:
                animationController.skeleton.SetSkin("Yellow");
                break;
            case 3:
                animationController.skeleton.SetSkin("Gray");
                break;
            default:
                break;
        }

        //hat
        switch (Initialiser.instance.gameSave.store.selectedHatId)
        {
            case 0:
                // A null attachment name clears the hat slot, so id 0 shows no hat.
                animationController.skeleton.SetAttachment("HippoHat", null);
                break;
            case 1:
                animationController.skeleton.SetAttachment("HippoHat", "Hat_Red");
                break;
            case 2:
                animationController.skeleton.SetAttachment("HippoHat", "Hat_Dark");
                break;
            case 3:
                animationController.skeleton.SetAttachment("HippoHat", "Hat_Orange");
                break;
            case 4:
                animationController.skeleton.SetAttachment("HippoHat", "Hat");
                break;
            default:
                break;
        }

        //dress
        switch (Initialiser.instance.gameSave.store.selectedDressId)
        {
            case 0:
                // Dress id 0 uses the plain "Body" attachment rather than clearing the slot.
                animationController.skeleton.SetAttachment("HippoBody", "Body");
                break;
            case 1:
                animationController.skeleton.SetAttachment("HippoBody", "Body_Blue");
                break;
            case 2:
                animationController.skeleton.SetAttachment("HippoBody", "Body_Orange");
                break;
            case 3:
                animationController.skeleton.SetAttachment("HippoBody", "Body_Red");
                break;
            default:
                break;
        }
    }
}
