/*
 * Runs a two-stage tutorial level. In stage 0 the player cycles a jewel preview with Arrow and
 * spawns a jewel with SelectedJewell, and Update drags it with the mouse until release drops it
 * into MaskJewell. ContinueButtonVoid switches to stage 1, where clicks near MaskForABite place
 * bite objects. Every frame ProgressManager copies _score into the bar and slider. Reaching 1
 * shows the continue button in stage 0 or completes the level in stage 1. Stars come from the
 * Star_Manager on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage_7 : MonoBehaviour
{
    public GameObject[] Jewell;
    public Sprite[] SpriteJewel;
    public Image ImageJewell;
    public GameObject ContinueButton;
    public ParticleSystem particle;
    public GameObject CompliteObj;
    [Header("Mask")]
    public Transform MaskJewell;
    public Transform MaskForABite;

    public GameObject BiteObj;

    [Header("Slider")]
    public Slider slider;
    public Image fillAmountBar;
    public Animator progressAnim;
    /// <summary>
    /// Progress from 0 to 1 shown by the bar and slider; nothing in this class raises it, and
    /// ContinueButtonVoid resets it to 0 for stage 1.
    /// </summary>
    [HideInInspector]public float _score;

    [Header("Sound")]
    public AudioSource Drug;
    public AudioSource Drop;
    public AudioSource Star;
    public AudioSource BitSound;

    private Star_Manager sManager;
    private GameObject targetJwell;
    private Camera mainCam;
    private TutorialManager tManager;
    /// <summary>
    /// 0 for the dragging stage and 1 for the biting stage; only ContinueButtonVoid changes it.
    /// </summary>
    private int Stage;
    private int numberSelected;
    /// <summary>
    /// Cleared once stage 0 reaches full progress, so later drops no longer spawn stars.
    /// </summary>
    bool CreateStar = true;
    bool isComplite;

    private void Start()
    {
        mainCam = Camera.main;
        sManager = GetComponent<Star_Manager>();
        tManager = FindObjectOfType<TutorialManager>();
        tManager.PlayTutorial(22);
    }

    private void Update()
    {
        if (Stage == 0)
        {
            if (targetJwell != null)
            {
                // Only x and y of the world point are kept, so the dragged jewel stays on the z =
                // 0 plane.
                Vector3 pos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                if (Input.GetMouseButton(0))
                {
                    targetJwell.transform.position = pos;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // On release the jewel is parented under the mask and targetJwell is cleared,
                    // so another drag needs a new SelectedJewell call.
                    targetJwell.transform.SetParent(MaskJewell);
                    targetJwell = null;
                    if (CreateStar)
                    {
                        sManager.SpawnStar(pos, 2);
                        Star.Play();
                    }

                    tManager.CloseAnim();
                    Drop.Play();
                }
            }
        }
        else if(Stage == 1)
        {
            // Once the level is complete, clicks no longer place bites.
            if (isComplite) return;
            Vector3 pos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
            // A bite is placed only on the frame the button goes down, and only within 1.5 world
            // units of MaskForABite's position.
            if (Input.GetMouseButtonDown(0) && Vector2.Distance(pos, MaskForABite.position) < 1.5f)
            {
                GameObject bite = Instantiate(BiteObj);
                bite.transform.SetParent(MaskForABite);
                bite.transform.localScale = Vector2.one;
                bite.transform.position = pos;
                sManager.SpawnStar(pos, 2);
                BitSound.Play();
            }
        }

        ProgressManager();
    }

    /// <summary>
    /// Steps the preview index forward or back. Going forward past the last sprite wraps to 0, and
    /// going back below 0 wraps to index 6.
    /// </summary>
    public void Arrow(bool Right)
    {
        if(Right == true)
        {
            numberSelected++;
            if (numberSelected >= SpriteJewel.Length)
            {
                numberSelected = 0;
            }
            ImageJewell.sprite = SpriteJewel[numberSelected];
            ImageJewell.GetComponent<Animator>().Play("Spawn");
        }
        else
        {
            numberSelected--;
            if (numberSelected < 0)
            {
                numberSelected = 6;
            }
            ImageJewell.sprite = SpriteJewel[numberSelected];
            ImageJewell.GetComponent<Animator>().Play("Spawn");
        }

    }

    /// <summary>
    /// Spawns a random prefab from the Jewell range for the selected type. Random.Range with ints
    /// excludes its upper bound, so case 1 yields Jewell[1] or Jewell[2], and case 6 yields any
    /// index from 15 to the last.
    /// </summary>
    public void SelectedJewell()
    {
        switch (numberSelected)
        {
            case 0:
                targetJwell = Instantiate(Jewell[0]);
                targetJwell.transform.SetParent(transform);
                break;
            case 1:
                targetJwell = Instantiate(Jewell[Random.Range(1, 3)]);
                targetJwell.transform.SetParent(transform);
                break;
            case 2:
                targetJwell = Instantiate(Jewell[Random.Range(3, 6)]);
                targetJwell.transform.SetParent(transform);
                // Types 2 to 5 also get a random whole-degree rotation about z.
                targetJwell.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                break;
            case 3:
                targetJwell = Instantiate(Jewell[Random.Range(6, 8)]);
                targetJwell.transform.SetParent(transform);
                targetJwell.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                break;
            case 4:
                targetJwell = Instantiate(Jewell[Random.Range(8, 12)]);
                targetJwell.transform.SetParent(transform);
                targetJwell.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                break;
            case 5:
                targetJwell = Instantiate(Jewell[Random.Range(12, 15)]);
                targetJwell.transform.SetParent(transform);
                targetJwell.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                break;
            case 6:
                targetJwell = Instantiate(Jewell[Random.Range(15, Jewell.Length)]);
                targetJwell.transform.SetParent(transform);
                break;
        }

        targetJwell.transform.localScale = Vector2.one;
        Drug.Play();
    }

    /// <summary>
    /// Called every frame from Update, after input handling.
    /// </summary>
    private void ProgressManager()
    {
        fillAmountBar.fillAmount = _score;
        slider.value = _score;

        if(_score >= 1)
        {
            if(Stage == 0) 
            { 
                progressAnim.Play("Close");
                CreateStar = false;
                ContinueButton.SetActive(true);
            }
            else if(Stage == 1)
            {
                progressAnim.Play("Close");
                // The guard makes completion, including saving isTutorial as 0 in PlayerPrefs, run
                // only once, even though this branch is reached every frame while _score stays at
                // 1.
                if (!isComplite)
                {
                    print("Complite");
                    CompliteObj.SetActive(true);
                    isComplite = true;
                    tManager.CloseAnim();
                    GlobalData.isTutorial = 0;
                    PlayerPrefs.SetInt("isTutorial", 0);
                }

            }


        }
    }

    /// <summary>
    /// Resetting _score to 0 matters: a score still at 1 would let the next ProgressManager call
    /// complete stage 1 at once.
    /// </summary>
    public void ContinueButtonVoid()
    {
        Stage = 1;
        GetComponent<Animator>().Play("Next stage");
        progressAnim.Play("Open");
        _score = 0;
        particle.transform.position = ContinueButton.transform.position;
        particle.Play();
        tManager.PlayTutorial(23);
    }
}
