/*
 * Runs a timing drop game. Crab sweeps between local x -250 and 250, and holding the pointer fills
 * ClickCircle; when full, SmallShortcake is reparented to BigShortcake and falls to local y 150.
 * Landing within 1.25 units of BigShortcake completes the level, and otherwise ReturnCorountine
 * puts the cake back under the crab. isClickReady and protectHoldClick make a new attempt wait for
 * both the return to finish and a pointer release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage_6 : MonoBehaviour
{
    public GameObject Crab;
    public GameObject SmallShortcake;
    public Transform BigShortcake;
    public Image ClickCircle;
    public GameObject CompliteObj;
    [Header("Sound")]
    public AudioSource Drug;
    [HideInInspector]
    public float _score;

    private Camera mainCam;
    private TutorialManager tManager;
    private int stage;
    /// <summary>
    /// False sends the crab toward +250, true toward -250.
    /// </summary>
    private bool Dir;
    private bool _isFall;
    /// <summary>
    /// Lets the landing sound play once per fall; ReturnCorountine re-arms it.
    /// </summary>
    private bool PlaySound = true;
    private bool isClickReady = true;
    private bool protectHoldClick = true;

    void Start()
    {
        mainCam = Camera.main;
        tManager = FindObjectOfType<TutorialManager>();
        tManager.PlayTutorial(21);
    }

    void Update()
    {
        MoveCrab();
        DropShortcake();
    }

    void MoveCrab()
    {
        if (stage == 0 && !_isFall)
        {
            // At 250 local units per second, a full 500-unit sweep takes 2 s.
            Vector2 toPos = !Dir ? new Vector2(250, Crab.transform.localPosition.y) : new Vector2(-250, Crab.transform.localPosition.y);

            Crab.transform.localPosition = Vector2.MoveTowards(Crab.transform.localPosition, toPos, Time.deltaTime * 250);

            // MoveTowards snaps onto toPos, so the exact comparison flips direction at each end.
            if ((Vector2)Crab.transform.localPosition == toPos)
                Dir = !Dir;

            if (Input.GetMouseButton(0))
            {
                if (!isClickReady) return;
                if (!protectHoldClick) return;

                Vector3 mousePos = new Vector3
                    (mainCam.ScreenToWorldPoint(Input.mousePosition).x,
                    mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                ClickCircle.transform.position = mousePos;
                // Fills at 2 per second, so 0.5 s of holding; Image clamps fillAmount at 1, which
                // makes the equality reachable.
                ClickCircle.fillAmount += Time.deltaTime * 2;

                if (ClickCircle.fillAmount == 1)
                {
                    SmallShortcake.GetComponent<Animator>().Play("Fall");
                    SmallShortcake.transform.SetParent(BigShortcake);
                    // The coroutine sets protectHoldClick true at once, so the false assignment
                    // below must follow it and holds until the next release.
                    StartCoroutine(ClickCircleClose());
                    _isFall = true;
                    print("1");
                    isClickReady = false;
                    protectHoldClick = false;
                }
            } else if (Input.GetMouseButtonUp(0))
            {
                // An early release or the release after a drop closes and empties the circle and
                // re-arms protectHoldClick.
                StartCoroutine(ClickCircleClose());
            }
        }
    }

    void DropShortcake()
    {
        if (!_isFall) return;

        // Falls at 1850 units per second toward local y 150 in BigShortcake's space, keeping x.
        SmallShortcake.transform.localPosition = Vector2.MoveTowards(SmallShortcake.transform.localPosition, new Vector2(SmallShortcake.transform.localPosition.x, 150), Time.deltaTime * 1850);

        if (SmallShortcake.transform.localPosition.y - 150 <= 0)
        {
            if (PlaySound)
            {
                Drug.Play();
                PlaySound = false;
            }

            // The hit test uses world distance; a hit stops the fall and, with stage 1, stops
            // MoveCrab.
            if (Vector2.Distance(SmallShortcake.transform.position, BigShortcake.position) < 1.25f)
            {
                _isFall = false;
                print("Level complite");
                CompliteObj.SetActive(true);
                tManager.CloseAnim();
                stage = 1;
            } else
            {
                // The coroutine clears _isFall at once, so it starts only once per missed fall.
                StartCoroutine(ReturnCorountine());
            }
                
        }
    }

    /// <summary>
    /// Plays Return on BigShortcake's parent, after 0.35 s reattaches the cake to the crab's first
    /// child at local (0, -320), and after another 0.35 s allows clicks again.
    /// </summary>
    IEnumerator ReturnCorountine()
    {
        _isFall = false;
        PlaySound = true;
        BigShortcake.parent.GetComponent<Animator>().Play("Return");
        yield return new WaitForSeconds(.35f);
        SmallShortcake.transform.SetParent(Crab.transform.GetChild(0));
        SmallShortcake.transform.localPosition = new Vector2(0, -320);
        print("Return");
        yield return new WaitForSeconds(.35f);
        isClickReady = true;
    }

    /// <summary>
    /// After the close animation, the circle is emptied and its animator is reset to "New State"
    /// for the next hold.
    /// </summary>
    IEnumerator ClickCircleClose()
    {
        protectHoldClick = true;
        ClickCircle.GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(.35f);
        ClickCircle.fillAmount = 0;
        ClickCircle.GetComponent<Animator>().Play("New State");
    }
}
