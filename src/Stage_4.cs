/*
 * Runs a staged baking minigame whose integer _stage is read and advanced by Update and by the UI
 * handlers OpenDoor, ButtonOn and SelectedPlate. In stage 0 PlateObj is dragged over two fill
 * targets until each becomes fully opaque. Stage 1 waits for the door, stage 2 drags each of two
 * plates into its oven slot, stage 3 waits for the door again and stage 4 for the oven button.
 * While the oven runs, a slider timer decides whether the cakes come out done or burned. Stage 5
 * lets the player pull the baked plates out, and plates dropped off target glide home through
 * ReturnObj every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage_4 : MonoBehaviour
{
    public ParticleSystem particle;
    [Header("Stage 0")]
    public GameObject PlateObj;
    /// <summary>
    /// Fill targets in order: target starts at index 0 and moves to index 1 once the first is fully
    /// opaque.
    /// </summary>
    public Transform[] transPlate;
    [Header("Stage 1")]
    public Transform[] Plate;
    /// <summary>
    /// Oven slots indexed like Plate; an active slot marks that plate as placed, which
    /// SelectedPlate checks in stage 5.
    /// </summary>
    public Transform[] PlateInOven;
    public Animator OtherAnim;
    public Transform OvenCenter;
    public GameObject[] DoorsOven;
    public Animator[] ConturPlateAnim;
    public Slider ProgressSlider;
    public Image HandleSliderImage;
    /// <summary>
    /// Index 0 is shown in the done window and index 1 past the burn threshold; comparing against
    /// them makes each transition fire only once.
    /// </summary>
    public Sprite[] HandleSliderSprite;
    public Animator[] AnimCake;
    public Animator HotAnimator;
    public ParticleSystem SmokeParicle;
    public Image[] AllTestoImage;
    [Header("Other")]
    public GameObject LevelCompliteObj;
    public GameObject GameOverObj;
    [Header("Sound")]
    public AudioSource Drag;
    public AudioSource Drop;
    public AudioSource Pour;
    public AudioSource OvenWorkSound;

    /// <summary>
    /// Holds two entries, so Start reads Plate[0] and Plate[1] and exactly two plates take part.
    /// </summary>
    private Vector2[] startPos = new Vector2[2];
    /// <summary>
    /// Parallel to returnNumber: entry i is a plate transform gliding back to
    /// startPos[returnNumber[i]].
    /// </summary>
    private List<Transform> returnObj = new List<Transform>();
    private List<int> returnNumber = new List<int>();
    private Camera mainCam;
    private Animator PlateAnim;
    private Transform target;
    private GameObject targetPlate;
    private TutorialManager tManager;
    private int _stage;
    /// <summary>
    /// Seconds to wait after the second target fills before moving to stage 1.
    /// </summary>
    private float _time = 0.5f;
    private bool dist;
    private bool ovenIsOn;
    /// <summary>
    /// Plate index being dragged in stage 2, set by SelectedPlate and used for the slot, outline
    /// and start position.
    /// </summary>
    private int numberPlate;
    /// <summary>
    /// Plates placed in the oven; reaching 2 ends stage 2.
    /// </summary>
    private int score;
    /// <summary>
    /// Plates taken out in stage 5; reaching 2 shows the level-complete object.
    /// </summary>
    private int scoreComplite;

    void Start()
    {
        tManager = FindObjectOfType<TutorialManager>();
        tManager.PlayTutorial(12);
        mainCam = Camera.main;
        target = transPlate[0];
        PlateAnim = PlateObj.GetComponent<Animator>();

        // Start positions are cached so missed drops in stage 2 and pulled-out plates in stage 5
        // can be reset to them.
        for (int i = 0; i < startPos.Length; i++)
        {
            startPos[i] = Plate[i].position;
        }

        for (int i = 0; i < AllTestoImage.Length; i++)
        {
            // Only the RGB comes from GlobalData.colorStage4; each image keeps its own alpha,
            // which the stage 0 fill logic raises.
            AllTestoImage[i].color = new Color(GlobalData.colorStage4.r, GlobalData.colorStage4.g, GlobalData.colorStage4.b, AllTestoImage[i].color.a);
        }
    }

    void Update()
    {
        if (_stage == 0)
        {
            // On the press frame only the drag sound plays; because the branches are else-if,
            // dragging begins the next frame.
            if (Input.GetMouseButtonDown(0))
            {
                Drag.Play();
            } else if (Input.GetMouseButton(0))
            {
                // The screen point is projected to world space with z forced to 0.
                Vector3 mousePos = new Vector3
                    (mainCam.ScreenToWorldPoint(Input.mousePosition).x, 
                    mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                PlateObj.transform.position = mousePos;

                // Being within 1 world unit of the current target counts as pouring; once both
                // targets are filled target is null and dist stays false.
                if (target != null)
                    dist = Vector2.Distance(mousePos, target.position) < 1; else
                    dist = false;

                if (dist)
                {
                    // Alpha rises by Time.deltaTime per frame, so a target goes from 0 to 1 in
                    // about one second of hovering; MoveTowards lands exactly on 1, which the
                    // equality check below relies on.
                    target.GetComponent<Image>().color = new Color(target.GetComponent<Image>().color.r,
                        target.GetComponent<Image>().color.g, target.GetComponent<Image>().color.b, 
                        Mathf.MoveTowards(target.GetComponent<Image>().color.a, 1, Time.deltaTime));

                    if (!Pour.isPlaying)
                        Pour.Play();
                } else if (Pour.isPlaying)
                    Pour.Stop();

                if (transPlate[0].GetComponent<Image>().color.a == 1)
                {
                    // The burst and drop sound play only on the frame of the switch, because after
                    // it target already points at index 1.
                    if (target == transPlate[0])
                    {
                        particle.transform.position = new Vector3(transPlate[0].position.x, transPlate[0].position.y, 
                            particle.transform.position.z);
                        if (!particle.isPlaying)
                            particle.Play();

                        Drop.Play();
                    }
                    target = transPlate[1];
                }

                // The 0.5 s countdown runs only while the button stays held, since this sits
                // inside the GetMouseButton branch; at zero PlateObj closes and stage 1 starts.
                if (transPlate[1].GetComponent<Image>().color.a >= 1)
                {
                    particle.transform.position = new Vector3(transPlate[1].position.x, transPlate[1].position.y,
                        particle.transform.position.z);
                    if (!particle.isPlaying)
                        particle.Play();

                    if (!Drop.isPlaying)
                        Drop.Play();

                    target = null;

                    _time -= Time.deltaTime;

                    if (_time <= 0)
                    {
                        PlateAnim.Play("Close");
                        _stage = 1;
                        OtherAnim.Play("Next stage");
                        tManager.PlayTutorial(13);
                    }
                }

            } else if (Input.GetMouseButtonUp(0))
            {
                dist = false;
                if (Pour.isPlaying)
                    Pour.Stop();
            }

            // The animator bool mirrors whether PlateObj is over a target this frame.
            PlateAnim.SetBool("Dist", dist);
        } else if (_stage == 2)
        {
            // targetPlate comes from SelectedPlate; it follows the pointer and is resolved on
            // release.
            if (targetPlate != null)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 mousePos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x,
                    mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                    targetPlate.transform.position = mousePos;
                } else if (Input.GetMouseButtonUp(0))
                {
                    // A release within 1.5 units of that plate's slot places it. At score 1
                    // tutorial 15 plays; at score 2 the stage becomes 3 and tutorial 16 plays.
                    if (Vector2.Distance(targetPlate.transform.position, PlateInOven[numberPlate].position) < 1.5f)
                    {
                        PlateInOven[numberPlate].gameObject.SetActive(true);
                        ConturPlateAnim[numberPlate].gameObject.SetActive(false);
                        targetPlate.SetActive(false);
                        targetPlate = null;
                        score++;
                        particle.transform.position = new Vector3(PlateInOven[numberPlate].position.x, 
                            PlateInOven[numberPlate].position.y, particle.transform.position.z);
                        particle.Play();
                        Drop.Play();
                        if (score == 2)
                        {
                            _stage = 3;
                            tManager.PlayTutorial(16);
                        } else
                            tManager.PlayTutorial(15);
                    } else
                    {
                        // On a miss the plate is queued for ReturnObj to glide back to
                        // startPos[numberPlate], and its outline closes.
                        returnObj.Add(targetPlate.transform);
                        returnNumber.Add(numberPlate);
                        targetPlate = null;
                        ConturPlateAnim[numberPlate].Play("Close");
                    }
                }
            }
        } else if (_stage == 5)
        {
            if (!ovenIsOn && HotAnimator.GetComponent<Image>().color.a > 0)
            {
                // The animator is disabled so it no longer drives the image, and the alpha eases
                // toward 0 by a deltaTime fraction each frame.
                HotAnimator.enabled = false;
                HotAnimator.GetComponent<Image>().color = Color.Lerp(HotAnimator.GetComponent<Image>().color, 
                    new Color(1, 1, 1, 0), Time.deltaTime);
            }
        }

        // Both run every frame in every stage; OvenManager only stops the oven sound unless
        // ovenIsOn.
        ReturnObj();
        OvenManager();
    }

    void OvenManager()
    {
        if (ovenIsOn)
        {
            if (!OvenWorkSound.isPlaying)
                OvenWorkSound.Play();

            // Rises 0.25 per second, so from 0 the slider reaches 0.35 after 1.4 s, 0.65 after 2.6
            // s and 1 after 4 s.
            ProgressSlider.value += Time.deltaTime * .25f;

            if (ProgressSlider.value >= .35f && ProgressSlider.value < .65f)
            {
                // Tutorial 17 is requested every frame inside the done window; only the animations
                // below are guarded by the sprite check.
                tManager.PlayTutorial(17);
                if (HandleSliderImage.sprite != HandleSliderSprite[0])
                {
                    AnimCake[0].Play("isDone");
                    AnimCake[1].Play("isDone");
                    HotAnimator.Play("isDone");
                    HandleSliderImage.sprite = HandleSliderSprite[0];
                }
            } else if (ProgressSlider.value >= .65f)
            {
                if (HandleSliderImage.sprite != HandleSliderSprite[1])
                {
                    HandleSliderImage.sprite = HandleSliderSprite[1];
                    AnimCake[0].Play("Burned");
                    AnimCake[1].Play("Burned");
                }

                // At 1 the oven stops itself through ButtonOn, which takes the burned branch.
                if (ovenIsOn && ProgressSlider.value >= 1)
                {
                    ButtonOn();
                }
            }
        } else
        {
            if (OvenWorkSound.isPlaying) 
                OvenWorkSound.Stop();
        }
    }

    void ReturnObj()
    {
        for (int i = 0; i < returnObj.Count; i++)
        {
            // Moves at 10 units per second; the comparison casts to Vector2, so z is ignored, and
            // MoveTowards snaps exactly onto the target.
            returnObj[i].position = Vector2.MoveTowards(returnObj[i].position, startPos[returnNumber[i]], Time.deltaTime * 10);

            if ((Vector2)returnObj[i].position == startPos[returnNumber[i]])
            {
                returnObj.Remove(returnObj[i]);
                returnNumber.Remove(returnNumber[i]);
            }
        }
    }

    /// <summary>
    /// Acts only in stage 1, where it swaps DoorsOven[0] for DoorsOven[1] and enters stage 2, and
    /// in stage 3, where it swaps them back and enters stage 4; other stages ignore it.
    /// </summary>
    public void OpenDoor()
    {
        if (_stage == 1)
        {
            DoorsOven[0].SetActive(false);
            DoorsOven[1].SetActive(true);
            DoorsOven[1].GetComponent<AudioSource>().Play();
            _stage = 2;
            tManager.PlayTutorial(14);
        } else if (_stage == 3)
        {
            DoorsOven[0].SetActive(true);
            DoorsOven[0].GetComponent<AudioSource>().Play();
            DoorsOven[1].SetActive(false);
            tManager.PlayTutorial(17);
            _stage = 4;
        }
    }

    /// <summary>
    /// Both starts and stops the oven. The first press in stage 4 sets ovenIsOn, and the range
    /// checks in the same call then decide the outcome. Pressing again before 0.35 changes nothing,
    /// and the slider keeps rising.
    /// </summary>
    public void ButtonOn()
    {
        if (_stage == 4 && !ovenIsOn)
        {
            ovenIsOn = true;
            tManager.CloseAnim();
        }

        // A stop inside 0.35 to 0.65 is a success: the doors swap, a burst plays at the world
        // origin, smoke plays and stage 5 begins.
        if (ovenIsOn && ProgressSlider.value >= .35f && ProgressSlider.value < .65f)
        {
            DoorsOven[0].SetActive(false);
            DoorsOven[1].SetActive(true);
            particle.transform.position = new Vector3(0, 0, particle.transform.position.z);
            particle.Play();
            SmokeParicle.Play();
            _stage = 5;
            tManager.PlayTutorial(18);
            ovenIsOn = false;
        } else if (ovenIsOn && ProgressSlider.value >= .65f)
        {
            DoorsOven[0].SetActive(false);
            DoorsOven[1].SetActive(true);
            SmokeParicle.Play();
            _stage = 5;
            ovenIsOn = false;
            print("Game Over");
            GameOverObj.SetActive(true);
        }
    }

    /// <summary>
    /// Handler for a plate button with its Plate index. In stage 2 it picks that plate for dragging
    /// and opens its outline.
    /// </summary>
    public void SelectedPlate(int number)
    {
        if (_stage == 2)
        {
            targetPlate = Plate[number].gameObject;
            numberPlate = number;
            ConturPlateAnim[number].Play("Open");
            Drag.Play();
        } else if (_stage == 5 && PlateInOven[number].gameObject.activeSelf)
        {
            targetPlate = Plate[number].gameObject;
            targetPlate.SetActive(true);
            targetPlate.transform.position = startPos[number];
            targetPlate.transform.GetChild(1).gameObject.SetActive(true);
            PlateInOven[number].gameObject.SetActive(false);
            scoreComplite++;
            tManager.CloseAnim();
            Drop.Play();

            // Two pull-outs complete the level, and the counter is reset to 0.
            if (scoreComplite == 2)
            {
                print("Level complite");
                LevelCompliteObj.SetActive(true);
                scoreComplite = 0;
            }
        }
    }
}
