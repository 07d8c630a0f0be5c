/*
 * Caches its Image and RectTransform for GameController.UpdatePlayerUI to position and fill.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class HpBar : MonoBehaviour {
    public Image img { get; private set; }
    public RectTransform rect { get; private set; }

	void Awake ()
    {
        img = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
	}
}
