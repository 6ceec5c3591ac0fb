/*
 * Static values that stay the same when scenes reload.
 */
using UnityEngine;

public static class GlobalData {

	public static Color colorStage4;
	public static bool isFirstGame = true;
	public static bool isReloadGame = false;
	public static int isTutorial = 1;
}
