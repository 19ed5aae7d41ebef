/*
 * Colours up to ten fish icons from the stored fish record: white where the record marks that fish
 * with '1', black otherwise. Awake caches the Image of each child, and UpdateContent reads the
 * record each time it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishAchieveControl : MonoBehaviour {

	private Image[] fishImages;

	void Awake () {
		// Awake fills one slot per child, so the object must have at most ten children.
		fishImages = new Image[10];

		for (int i = 0; i < this.transform.childCount; i++) {
			fishImages[i] = this.transform.GetChild(i).GetComponent<Image>();
		}
	}

	public void UpdateContent() {
		string fishInfo = FarmStoreInfo.GetFishStoreInfo();
		for (int i = 0; i < 10; i++) {
			// Fish i is read at character i * 2 (fish 3 reads index 6), so the record needs at
			// least 19 characters.
			if(fishInfo[i * 2] == '1') {
				fishImages[i].color = Color.white;
			}
			else {
				fishImages[i].color = Color.black;
			}
		}
	}

	public void ShowFish() {
		UpdateContent();
		this.gameObject.SetActive(true);
	}

	public void HideFish() {
		this.gameObject.SetActive(false);
	}
}
