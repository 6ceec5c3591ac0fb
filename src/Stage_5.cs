/*
 * Runs a two-step spreading minigame. SelectKnife spawns a copy of the chosen knife that follows
 * the pointer, and moving it over the matching cream image fades that image toward opaque white.
 * When alpha passes 0.95 on the big cake (stage 0), NextStage swaps the plates; the same on the
 * small cake (stage 1) starts LevelCompliteCorountine. Star_Manager spawns stars at short
 * intervals while spreading. The progress slider and line only mirror the public _score each
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage_5 : MonoBehaviour
{
    public GameObject[] Knifes;
    public Image[] Creams;
    public Image[] CreamsMini;
    public GameObject[] Plates;
    [Space(10)]
    public GameObject[] ShadowsKnife;
    public Slider ProgressSlider;
    public Image progressLine;
    /// <summary>
    /// Only read here, copied into the slider and line every frame.
    /// </summary>
    public float _score;
    public GameObject LevelCompliteObj;
    [Header("Other")]
    public GameObject[] BigCakeStage6;
    public GameObject[] BigCakeStage7;
    public GameObject[] SmallCakeStage6;
    public GameObject[] SmallCakeStage7;
    [Header("Sound")]
    public AudioSource Drug;
    public AudioSource Pour;

    /// <summary>
    /// Countdown between star spawns, restarted at 0.05 after each spawn.
    /// </summary>
    private float time = .05f;
    private GameObject target;
    private Camera mainCam;
    /// <summary>
    /// Pointer velocity, used only to tell whether the pointer moved since oldPos.
    /// </summary>
    private Vector2 speed;
    private Vector2 oldPos;
    private Star_Manager sManager;
    private TutorialManager tManager;
    /// <summary>
    /// Knife index chosen in SelectKnife; it also selects the Creams or CreamsMini entry to fill.
    /// </summary>
    private int numberSelected;
    private int stage;
    private bool isComplite;

    void Start()
    {
        mainCam = Camera.main;
        sManager = GetComponent<Star_Manager>();
        tManager = FindObjectOfType<TutorialManager>();
        tManager.PlayTutorial(19);
    }

    void Update()
    {
        if (stage == 0)
        {
            if (target != null)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 mousePos = new Vector3
                    (mainCam.ScreenToWorldPoint(Input.mousePosition).x,
                    mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                    target.transform.position = mousePos;
                    // Spreading happens only within 1 world unit of the selected cream image;
                    // leaving that area stops the pour sound.
                    if (Vector2.Distance(mousePos, Creams[numberSelected].transform.position) < 1)
                    {
                        // oldPos updates only while over the cream, so a zero speed means the
                        // pointer stood still this frame, which pauses spreading and stops the
                        // sound.
                        speed = ((Vector2)mousePos - oldPos) / Time.deltaTime;
                        oldPos = mousePos;

                        if (speed != Vector2.zero)
                        {
                            if (!Pour.isPlaying)
                                Pour.Play();

                            // Each Update subtracts fixedDeltaTime; at 0 or below, SpawnStar is
                            // called at Creams[0]'s position and the countdown restarts.
                            if (time > 0)
                                time -= Time.fixedDeltaTime; 
                            else
                            { 
                                sManager.SpawnStar(Creams[0].transform.position, 3);
                                time = .05f;
                            }

                            // The lerp moves a deltaTime fraction toward white, so alpha
                            // approaches 1 without a set end; the 0.95 threshold ends the step.
                            Creams[numberSelected].color = Color.Lerp(Creams[numberSelected].color, Color.white, Time.deltaTime);

                            if (Creams[numberSelected].color.a > 0.95f)
                            {
                                // NextStage sets stage to 1 before its first yield, so the next
                                // Update already takes the stage 1 branch.
                                StartCoroutine(NextStage());
                            }
                        } else if (Pour.isPlaying)
                            Pour.Stop();
                    } else if (Pour.isPlaying)
                        Pour.Stop();
                }
                
                if (Input.GetMouseButtonUp(0))
                {
                    if (Pour.isPlaying)
                        Pour.Stop();
                }
            }
        } else if (stage == 1)
        {
            if (target != null)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 mousePos = new Vector3
                    (mainCam.ScreenToWorldPoint(Input.mousePosition).x,
                    mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                    target.transform.position = mousePos;
                    if (Vector2.Distance(mousePos, CreamsMini[numberSelected].transform.position) < 1)
                    {
                        speed = ((Vector2)mousePos - oldPos) / Time.deltaTime;
                        oldPos = mousePos;

                        if (speed != Vector2.zero)
                        {
                            if (!Pour.isPlaying)
                                Pour.Play();

                            if (time > 0)
                                time -= Time.fixedDeltaTime;
                            else
                            {
                                // Stars in this step appear at Creams[1]'s position.
                                sManager.SpawnStar(Creams[1].transform.position, 3);
                                time = .05f;
                            }

                            CreamsMini[numberSelected].color = Color.Lerp(CreamsMini[numberSelected].color, Color.white, Time.deltaTime);

                            if (CreamsMini[numberSelected].color.a > 0.95f)
                            {
                                // The coroutine nulls target before its first yield, which stops
                                // this branch from running again.
                                StartCoroutine(LevelCompliteCorountine());
                            }
                        } else if (Pour.isPlaying)
                            Pour.Stop();
                    } else if (Pour.isPlaying)
                        Pour.Stop();
                }

                if (Input.GetMouseButtonUp(0))
                {
                    if (Pour.isPlaying)
                        Pour.Stop();
                }
            }
        }

        // The slider clamps _score to its range, and the line's fill copies the clamped value.
        ProgressSlider.value = _score;
        progressLine.fillAmount = ProgressSlider.value;
    }

    /// <summary>
    /// Stops the sound and hides the knife copy, then after 0.1 s closes the progress line's parent
    /// and after another 0.25 s shows the level-complete object.
    /// </summary>
    IEnumerator LevelCompliteCorountine()
    {
        if (Pour.isPlaying)
            Pour.Stop();

        tManager.CloseAnim();
        
        Plates[1].GetComponent<Animator>().Play("Close");
        target.SetActive(false);
        target = null;
        yield return new WaitForSeconds(.1f);
        progressLine.transform.parent.GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(.25f);
        LevelCompliteObj.SetActive(true);

        print("Level complite");
    }

    /// <summary>
    /// Destroying the copy leaves target null so SelectKnife accepts a new knife; after the 0.325 s
    /// close animation, Plates[0] is replaced by Plates[1].
    /// </summary>
    IEnumerator NextStage()
    {
        if (Pour.isPlaying)
            Pour.Stop();

        Destroy(target);
        stage = 1;
        tManager.PlayTutorial(20);
        Plates[0].GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(.325f);
        Plates[0].SetActive(false);
        Plates[1].SetActive(true);
    }

    /// <summary>
    /// Ignored while a knife copy is held. It hides the original knife and its shadow, parents the
    /// copy to this object at unit scale and activates the same-index cake objects of the big or
    /// small set depending on stage.
    /// </summary>
    public void SelectKnife(int number)
    {
        if (target == null)
        {
            target = Instantiate(Knifes[number]);
            Knifes[number].SetActive(false);
            numberSelected = number;
            ShadowsKnife[number].SetActive(false);
            target.transform.SetParent(transform);
            target.transform.localScale = Vector2.one;

            Drug.Play();

            if (stage == 0)
            {
                BigCakeStage6[number].SetActive(true);
                BigCakeStage7[number].SetActive(true);
            }
            else
            {
                SmallCakeStage6[number].SetActive(true);
                SmallCakeStage7[number].SetActive(true);
            }
        }
    }
}
