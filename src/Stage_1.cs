/*
 * Runs the first stage. DoorManager opens the door and enables dragging. A product from the ice
 * box follows the pointer and is accepted if released within one unit of its matching table slot,
 * which then spawns four stars; otherwise it glides back to where it started. Star_Manager raises
 * _score, the bar eases toward it, and the completion panel appears once _score reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Stage_1 : MonoBehaviour {

	public GameObject[] ProductIceBox;
	public GameObject[] ProductTable;
	public GameObject ClosedDoor;
	public GameObject OpenedDoor;
	public Image ProgressBar;
	public Slider sliderEnd;
	public GameObject CompliteObj;
	[Header("Sound")]
	public AudioSource Drug;
	public AudioSource Drop;

	Camera mainCam;
	GameObject target;
	/// <summary>
	/// Start positions, indexed the same as ProductIceBox, that ReturnProduct moves products back
	/// to.
	/// </summary>
	Vector2[] startPos;
	int numberTarget;
	/// <summary>
	/// Table slots whose image is being faded to white after a successful drop.
	/// </summary>
	List<GameObject> isLerpList = new List<GameObject>();
	/// <summary>
	/// Parallel to isReturnList, holding the ProductIceBox index of each product gliding back.
	/// </summary>
	List<int> isReturnNumberList = new List<int>();
	List<GameObject> isReturnList = new List<GameObject>();
	TutorialManager tManager;
	bool isComplite;

	/// <summary>
	/// Stays 0 until DoorManager opens the door, then becomes 1; dragging only works at 1.
	/// </summary>
	int _stage;
	[HideInInspector]
	public float _score;

	void Start () {
		tManager = FindObjectOfType<TutorialManager>();
		tManager.PlayTutorial(1);
		mainCam = Camera.main;
		startPos = new Vector2[ProductIceBox.Length];
		for (int i=0; i<startPos.Length; i++) {
			startPos[i] = ProductIceBox[i].transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		MoveProduct();
	}

	void MoveProduct () {
		if (_stage == 1) {
			if (target != null) {
				Vector3 mousePos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
				if (Input.GetMouseButton(0)) {
					target.transform.position = mousePos;
				}
				else if (Input.GetMouseButtonUp(0)) {
					// The match is by index: product i must land within 1 world unit of
					// ProductTable[i].
					if (Vector2.Distance(target.transform.position, ProductTable[numberTarget].transform.position) < 1) {
						FindObjectOfType<Star_Manager> ().SpawnStar (ProductTable [numberTarget].transform.position, 4);
						isLerpList.Add(ProductTable[numberTarget]);
						target.SetActive(false);
						target = null;
						tManager.CloseAnim();
						Drop.Play();
					}
					else {
						isReturnList.Add(target);
						isReturnNumberList.Add(numberTarget);
						target = null;
					}
				}
			}
		}
		DropProduct();
		ReturnProduct();
		Progress();
		// Setting isComplite stops the completion coroutine from being started again on later
		// frames.
		if (_score >= 1 && !isComplite){
			StartCoroutine(LevelComplite());
			isComplite = true;
		}
	}

	IEnumerator LevelComplite () {
		ProgressBar.transform.parent.GetComponent<Animator> ().Play ("Close");
		yield return new WaitForSeconds (0.5f);
		ProgressBar.transform.parent.gameObject.SetActive(false);
		CompliteObj.SetActive(true);
		print ("Level Complite");
	}

	void ReturnProduct () {
		for (int i=0; i<isReturnList.Count; i++) {
			// The product moves at 50 units per second; the exact equality check works because
			// MoveTowards lands exactly on the target once it is within one step.
			isReturnList[i].transform.position = Vector2.MoveTowards(isReturnList[i].transform.position, startPos[isReturnNumberList[i]], Time.deltaTime * 50f);
			if ((Vector2)isReturnList[i].transform.position == startPos[isReturnNumberList[i]]) {
				isReturnList.Remove(isReturnList[i]);
				isReturnNumberList.Remove(isReturnNumberList[i]);
			}
		}
	}

	void DropProduct () {
		for (int i=0; i<isLerpList.Count; i++) {
			// The lerp only approaches white, so ending the fade relies on Unity's approximate
			// Color equality.
			isLerpList[i].GetComponent<Image>().color = Color.Lerp(isLerpList[i].GetComponent<Image>().color, Color.white, Time.deltaTime * 10f);
			if (isLerpList[i].transform.GetChild(0).gameObject.activeSelf) {
				isLerpList[i].transform.GetChild(0).gameObject.SetActive(false);
			}
			if (isLerpList[i].GetComponent<Image>().color == Color.white) {
				isLerpList.Remove(isLerpList[i]);
			}
		}
	}

	public void SelectedProduct (int number) {
		target = ProductIceBox[number];
		target.transform.SetParent(this.transform);
		numberTarget = number;
		Drug.Play();
	}

	public void DoorManager () {
		if (_stage == 0) {
			ClosedDoor.SetActive(false);
			OpenedDoor.SetActive(true);
			_stage = 1;
			StartCoroutine(TutorialCorountine());
		}
	}

	IEnumerator TutorialCorountine () {
		tManager.CloseAnim();
		yield return new WaitForSeconds(0.35f);
		tManager.PlayTutorial(2);
	}

	void Progress () {
		// The bar moves toward _score by at most one full length per second, and sliderEnd mirrors
		// its fill.
		if (ProgressBar.fillAmount != _score){
			ProgressBar.fillAmount = Mathf.MoveTowards(ProgressBar.fillAmount, _score, Time.deltaTime);
			sliderEnd.value = ProgressBar.fillAmount;
		}
	}
}
