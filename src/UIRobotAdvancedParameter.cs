/*
 * One shop upgrade row with a buy button, a cost text and level markers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIRobotAdvancedParameter : MonoBehaviour {

	public Button btn_buy;
	public Text txt_cost;
	public List<GameObject> levels = new List<GameObject>();

	public void SetLevel(int level) {
		for (int i = 0; i < levels.Count; i++) {
			// Level 2 with four markers activates indices 0 and 1; level 0 hides all of them.
			if (i < level) {
				levels [i].SetActive (true);
			} else {
				levels [i].SetActive (false);
			}
		}
	}

}
