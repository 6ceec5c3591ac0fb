/*
 * Runs the game-over buttons. "Reload" fades the black panel closed, waits half a second and
 * reloads the active scene. "VideoADS" calls ShowRewardedVideo(0) on an Admob_Runner instead.
 * RewardedADS does the same fade and reload, but first sets GlobalData.isReloadGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameOverManager : MonoBehaviour {

	public Animator BlackPanel;

	public void Buttons (string _type) {
		switch (_type) {
			case "Reload" :
			StartCoroutine(ButtonsCorountine(_type));
			AndroidModel.AdShowVideoAd();
			break;
			case "VideoADS" :
			FindObjectOfType<Admob_Runner> ().ShowRewardedVideo (0);
			AndroidModel.AdShowVideoAd();
			break;
		}
	}

	IEnumerator ButtonsCorountine (string _type) {
		switch (_type) {
			case "Reload" :
				BlackPanel.Play("Close");
				yield return new WaitForSeconds(0.5f);
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				break;
			case "VideoADS" :
				GlobalData.isReloadGame = true;
				BlackPanel.Play("Close");
				yield return new WaitForSeconds(0.5f);
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				break;
		}
	}

	public void RewardedADS () {
		StartCoroutine(ButtonsCorountine("VideoADS"));
	}
}
