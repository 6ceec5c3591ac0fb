/*
 * Runs the second stage in two phases. First, table products are dragged onto the plate. A release
 * within one unit of PlateTransform shows the matching plate item and spawns four stars; otherwise
 * the product slides back. The sixth placement enables the mixer. Then the mixer follows the
 * pointer, and while it is moving within one unit of the Testo image it whitens the image, plays
 * the mix sound and spawns stars at intervals. Star_Manager feeds _score, and when _score reaches
 * 1 the mixer is hidden and the completion panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Stage_2 : MonoBehaviour {

	public GameObject[] ProductTable;
	public GameObject[] ProductPlate;
	public Transform PlateTransform;
	public Star_Manager starManager;
	public Image ProgressBar;
	public Slider sliderEnd;
	public GameObject Mixer;
	public Image Testo;
	public GameObject CompliteObj;
	[Header("Sound")]
	public AudioSource Drag;
	public AudioSource Drop;
	public AudioSource MixTesto;

	TutorialManager tManager;
	GameObject target;
	Camera mainCam;
	/// <summary>
	/// Start positions, indexed like ProductTable, that RemoveProduct returns a missed product to.
	/// </summary>
	Vector2[] startPos;
	int numberSelected;
	bool isComplite;
	/// <summary>
	/// True while a missed product slides back; SelectProduct ignores new picks until it arrives.
	/// </summary>
	bool isRemove;
	bool nextStage;
	[HideInInspector]
	public float _score;
	int scoreProduct;
	Vector2 speed;
	Vector2 oldPos;
	/// <summary>
	/// Countdown to the next mixer star, reset to this same value each time it runs out.
	/// </summary>
	float _time = 0.0225f;

	void Start () {
		mainCam = Camera.main;
		startPos = new Vector2[ProductTable.Length];
		for (int i=0; i<startPos.Length; i++) {
			startPos[i] = ProductTable[i].transform.position;
		}
		tManager = FindObjectOfType<TutorialManager>();
		tManager.PlayTutorial(3);
	}
	
	// Update is called once per frame
	void Update () {
		MoveProduct();
		MixerManager();
		MixerMove();
		Progress();
		if (_score >= 1 && !isComplite){
			StartCoroutine(LevelComplite());
			isComplite = true;
			tManager.CloseAnim();
		}
	}

	void MixerManager () {
		if (!isComplite) {
			if (nextStage) {
				// Mixer velocity in units per second, taken from its position change since the
				// last frame; it is zero when the pointer holds still, which stops the mix sound.
				speed = (Vector2)Mixer.transform.position - oldPos;
				speed /= Time.deltaTime;
				oldPos =  Mixer.transform.position;
				if (Vector2.Distance(Mixer.transform.position, Testo.transform.position) < 1) {
					if (speed != Vector2.zero) {
						Testo.color = Color.Lerp (Testo.color, Color.white, Time.deltaTime * 0.5f);
						// Starting from 0.0225 and falling by 0.1 per second, the countdown spawns
						// one star per 0.225 seconds of active mixing.
						_time -= Time.deltaTime * 0.1f;
						if (!MixTesto.isPlaying) {
							MixTesto.Play();
						}
						if (_time <= 0) {
							starManager.SpawnStar (Testo.transform.position, 1);
							_time = 0.0225f;
						}
					}
					else {
						if (MixTesto.isPlaying) {
							MixTesto.Stop();
						}
					}
				}
				else {
					if (MixTesto.isPlaying) {
						MixTesto.Stop();
					}
				}
			}
		}
		else {
			if (MixTesto.isPlaying) {
						MixTesto.Stop();
			}
		}
	}

	void MixerMove () {
		if (nextStage && !isComplite) {
			if (Input.GetMouseButton(0)) {
				Vector3 mousePos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
				Mixer.transform.position = mousePos;
			}
			else if (Input.GetMouseButtonUp(0)) {
				if (MixTesto.isPlaying) {
					MixTesto.Stop();
				}
			}
		}
	}

	IEnumerator LevelComplite () {
		ProgressBar.transform.parent.GetComponent<Animator> ().Play ("Close");
		Mixer.GetComponent<Animator>().Play("Close");
		yield return new WaitForSeconds (0.5f);
		Mixer.SetActive(false);
		nextStage = true;
		ProgressBar.transform.parent.gameObject.SetActive(false);
		CompliteObj.SetActive(true);
		print ("Level Complite");
	}

	void MoveProduct () {
		if (target != null) {
			Vector3 mousePos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
			if (Input.GetMouseButton(0)) {
				target.transform.position = mousePos;
			}
			else if (Input.GetMouseButtonUp(0)) {
				// The distance is measured from the pointer, not the product, to the plate.
				if (Vector2.Distance(mousePos, PlateTransform.position) < 1) {
					target.SetActive(false);
					target = null;
					ProductPlate[numberSelected].SetActive(true);
					starManager.SpawnStar(ProductPlate[numberSelected].transform.position, 4);
					scoreProduct += 1;
					tManager.CloseAnim();
					Drop.Play();
					// Only successful drops count, so six placements unlock mixing whatever the
					// length of ProductTable.
					if (scoreProduct == 6) {
						nextStage = true;
						Mixer.SetActive(true);
						tManager.PlayTutorial(9);
					}
				}
				else {
					isRemove = true;
					target = null;
				}
			}
		}
		RemoveProduct();
	}

	void RemoveProduct () {
		if (isRemove) {
			// The product returns at 15 units per second, and the exact equality check ends the
			// move once MoveTowards reaches the start.
			ProductTable[numberSelected].transform.position = Vector2.MoveTowards(ProductTable[numberSelected].transform.position, startPos[numberSelected], Time.deltaTime * 15f);
			if ((Vector2)ProductTable[numberSelected].transform.position == startPos[numberSelected]) {
				isRemove = false;
			}
		}
	}

	public void SelectProduct (int number) {
		if (!isRemove) {
			numberSelected = number;
			target = ProductTable[number];
			Drag.Play();
		}
	}

	void Progress () {
		if (ProgressBar.fillAmount != _score){
			ProgressBar.fillAmount = Mathf.MoveTowards(ProgressBar.fillAmount, _score, Time.deltaTime);
			sliderEnd.value = ProgressBar.fillAmount;
		}
	}
}
