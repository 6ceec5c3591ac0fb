/*
 * Plays numbered tutorial hand animations unless GlobalData.isTutorial is 0, which Start sets when
 * an "isTutorial" PlayerPrefs key exists. Pressing D deletes all PlayerPrefs.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public Animator TutAnim;
	public Animator HandAnim;

    // Use this for initialization
    void Start () {
		if (PlayerPrefs.HasKey("isTutorial")) {
			GlobalData.isTutorial = 0;
		}
    }
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.D)) {
			PlayerPrefs.DeleteAll();
			print ("Delete all data");
		}
	}

	public void PlayTutorial (int stage) {
		if (GlobalData.isTutorial == 0) {
			return;
		}
		if (!HandAnim.gameObject.activeSelf) {
			HandAnim.gameObject.SetActive(true);
		}
		HandAnim.Play("Open");
		// The state name is built from the stage number, for example "Anim 3".
		TutAnim.Play("Anim "+ stage);
	}

	public void CloseAnim () {
		HandAnim.Play("Close");
	}
}
