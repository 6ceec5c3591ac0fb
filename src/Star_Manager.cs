/*
 * Animates reward stars in two legs. SpawnStar creates Count stars at a point, each heading for a
 * random spot within one unit of it. Within 0.1 of that spot, a star heads for SliderEnd at 20
 * units per second. On arrival the star is destroyed, the slider plays "Impact", and the stage
 * chosen by numberStage gets a fixed _score increment. The three lists are parallel and are always
 * added to and removed from together.
 */
using UnityEngine;
using System.Collections.Generic;

public class Star_Manager : MonoBehaviour {

	public int numberStage;
	public GameObject Star;
	public Transform SliderEnd;
	List<Transform> starTransform = new List<Transform>();
	List<Vector2> posList = new List<Vector2>();
	List<bool> secondPath = new List<bool>();

	// Update is called once per frame
	void Update () {
		StarManager();
	}

	public void SpawnStar (Vector2 startPos, int Count) {
		for (int i=0; i<Count; i++) {
			GameObject newStar = Instantiate(Star);
			newStar.transform.position = startPos;
			newStar.transform.SetParent(this.transform);
			newStar.transform.localScale = Vector3.one;
			posList.Add(startPos + Random.insideUnitCircle * 1);
			secondPath.Add(false);
			starTransform.Add(newStar.transform);
		}
	}

	void StarManager () {
		if (starTransform.Count > 0) {
			for (int i=0; i<starTransform.Count; i++) {
				if (!secondPath[i]) {
					starTransform[i].Rotate(0,0,5);
					// The lerp factor is picked again each frame between 5 and 9, because the
					// integer Random.Range excludes 10.
					starTransform[i].position = Vector2.Lerp(starTransform[i].position, posList[i], Time.deltaTime * Random.Range(5,10));	
					if (Vector2.Distance(starTransform[i].position, posList[i]) < 0.1f) {
						secondPath[i] = true;
					}
				}
				else if (secondPath[i]) {
					if (Vector2.Distance(starTransform[i].position, SliderEnd.position) < 0.1f) {
						GameObject starGO = starTransform[i].gameObject;
						// After removal, continue skips the MoveTowards below so the shifted list
						// is not indexed with the old element.
						starTransform.RemoveAt(i);
						secondPath.RemoveAt(i);
						posList.RemoveAt(i);
						Destroy(starGO);
						SliderEnd.GetComponent<Animator>().Play("Impact");

						// Increments set how many stars fill the bar, for example about 23 at
						// 0.045 for Stage_1.
						switch (numberStage) {
							case 1 :
							FindObjectOfType<Stage_1>()._score += 0.045f;
							continue;
							case 2 :
							FindObjectOfType<Stage_2>()._score += 0.0225f;
							continue;
							case 3 :
							FindObjectOfType<Stage_3>()._score += 0.035f;
							continue;
							case 5 :
							FindObjectOfType<Stage_5>()._score += 0.00625f;
							continue;
							case 7 :
							FindObjectOfType<Stage_7>()._score += 0.05f;
							continue;
							case 8 :
							FindObjectOfType<Stage_7>()._score += 0.1f;
							continue;
							default :
							continue;
						}
					}
					starTransform[i].position = Vector2.MoveTowards(starTransform[i].position, SliderEnd.position, Time.deltaTime * 20f);
				}
			}
		}
	}
}
