/*
 * Drives the loading screen. Each frame the bar fills a little more while network reachability is
 * checked. Once the bar is full and any connection exists, the black panel fades out and back in
 * to reveal Stage1. With no connection, the warning appears from half-fill onward. When
 * GlobalData.isFirstGame is already false, Start skips straight to Stage1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingManager : MonoBehaviour {

	public GameObject LoadingWindow;
	public GameObject Stage1;
	[Space(10)]
	public GameObject NoNetwork;
	public Image LoadBarImage;
	public Animator BlackPanel;

	private float progressLoad;

    // Use this for initialization
    void Start () {
        if (!GlobalData.isFirstGame)
        {
            LoadingWindow.SetActive(false);
            Stage1.SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
		// Filling at 0.125 per second reaches 1 after 8 seconds, and 0.5 after 4 seconds;
		// progressLoad itself keeps growing past 1.
		progressLoad += Time.deltaTime * 0.125f;
		LoadBarImage.fillAmount = progressLoad;
		InitializeNetwork();
	}

	void InitializeNetwork () {
		switch (Application.internetReachability) {
			case NetworkReachability.NotReachable :
			if (progressLoad >= 0.5f) {
				NoNetwork.SetActive(true);
			}
			break;
			case NetworkReachability.ReachableViaCarrierDataNetwork :
			if (progressLoad >= 1) {
				StartCoroutine(ContinueGameCorountine());
			}
			break;
			case NetworkReachability.ReachableViaLocalAreaNetwork :
			if (progressLoad >= 1) {
				StartCoroutine(ContinueGameCorountine());
			}
			break;
		}
	}

	IEnumerator ContinueGameCorountine () {
		BlackPanel.Play("Close");
		yield return new WaitForSeconds(0.5f);
		BlackPanel.Play("Open");
		LoadingWindow.SetActive(false);
		Stage1.SetActive(true);
		GlobalData.isFirstGame = false;
	}

	public void RestartButton () {
		StartCoroutine(RestartLoad());
	}

	IEnumerator RestartLoad () {
		BlackPanel.Play("Close");
		yield return new WaitForSeconds(0.4f);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
