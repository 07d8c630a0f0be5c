/*
 * Shop screen widgets reached through a static Instance. On Awake it collects the Image components
 * under the hp, speed and power panels into point arrays. SetPointsLevel then fills a point array
 * up to a fraction of its length, switching each image between the full sprite and the empty
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShop : MonoBehaviour {

	public static UIShop Instance;

	public Text txt_robotName;
	public Text txt_robotDesc;
	public Text txt_robotPrice;

	//base parameters
	public Sprite sprite_hpPoint;
	public Sprite sprite_speedPoint;
	public Sprite sprite_powerPoint;
	public Sprite sprite_hpEmptyPoint;
	public Sprite sprite_speedEmptyPoint;
	public Sprite sprite_powerEmptyPoint;
	public Image[] img_baseParams;
	//advanced parameters array
	public UIRobotAdvancedParameter[] ui_robotAdvancedParams = new UIRobotAdvancedParameter[4];

	public Image img_needBuy;

	public GameObject hpPanel;
	public GameObject speedPanel;
	public GameObject powerPanel;

	public Image[] img_hpPoints;
	public Image[] img_speedPoints;
	public Image[] img_powerPoints;

	public Image img_robotBackground;

	public Button btn_buy;
	public Button btn_next;
	public Button btn_prev;
	public Button btn_use;

	//confirm panel
	public GameObject confirmPanel;
	public Text txt_confirmQuestion;
	public Button btn_confirmYes;
	public Button btn_confirmNo;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}

		LoadUIData ();
	}

	void LoadUIData () {
		ClearUIData ();

		// GetComponentsInChildren also returns an Image on the panel object itself, so such an
		// image counts as a point too.
		img_hpPoints = hpPanel.GetComponentsInChildren<Image> ();
		img_speedPoints = speedPanel.GetComponentsInChildren<Image> ();
		img_powerPoints = powerPanel.GetComponentsInChildren<Image> ();
	}

	void ClearUIData () {
		//clear component arrays
		if (img_hpPoints != null) {
			img_hpPoints = null;
		}
		if (img_speedPoints != null) {
			img_speedPoints = null;
		}
		if (img_powerPoints != null) {
			img_powerPoints = null;
		}
	}

	void OnDestroy() {
		Instance = null;
	}

	public void SetPointsLevel(float amount, Image[] img_points, Sprite point, Sprite empty) {
		if (img_points == null) {
			print ("load shop ui data");
			LoadUIData ();
		}
		// The count is truncated and clamped to the range 1 to Length. With 5 points, 0.5 gives 2;
		// 0.1 gives 0 and is raised to 1; 1.5 gives 7 and is capped at 5.
		int pointVal = (int)(img_points.Length * amount);
		print ("points val: " + pointVal);
		if (pointVal > img_points.Length) {
			pointVal = img_points.Length;
		}
		if (pointVal < 1) {
			pointVal = 1;
		}
		for (int i = 0; i < img_points.Length; i++) {
			// Null entries are skipped but keep their place, so a missing image leaves a gap
			// instead of shifting the fill.
			if (img_points [i] != null) {
				if (i < pointVal) {
					img_points [i].overrideSprite = point;
				} else {
					img_points [i].overrideSprite = empty;
				}
			}
		}
	}
}
