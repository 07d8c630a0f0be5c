/*
 * Holds a marker's settings. CreateTarget builds a child GameObject on the MapTarget layer, placed
 * by targetPosition, targetRotation and targetScale, with a SpriteRenderer. Fields must be set
 * before CreateTarget, because the renderer takes sprite and color at that moment.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class MinimapTarget : MonoBehaviour
{
	public TargetType targetType;
	public ObjectSide targetSide;

	public Sprite sprite_target;

	public GameObject target { get; private set; }

	public Color color;

	public bool isPlayer;

	public SpriteRenderer render;

	public Vector3 targetPosition = new Vector3(0, 5, 0);
	/// <summary>
	/// A 90 degree turn about X lays the sprite flat in the horizontal plane.
	/// </summary>
	public Vector3 targetRotation = new Vector3(90, 0, 0);
	public float targetScale = 28f;

	public void CreateTarget()
	{
		// Calling again destroys the previous child first, so a target has one marker at a time.
		if (target != null) Destroy(target);
		GameObject obj = new GameObject();

		obj.transform.SetParent(this.transform);
		obj.transform.localPosition = targetPosition;
		obj.transform.localEulerAngles = targetRotation;
		obj.transform.localScale = new Vector3(targetScale, targetScale, targetScale);

		obj.layer = LayerMask.NameToLayer("MapTarget");

		render = obj.AddComponent<SpriteRenderer>();
		render.sprite = sprite_target;
		render.color = color;
		render.receiveShadows = false;
		render.shadowCastingMode = ShadowCastingMode.Off;

		target = obj;
	}
}
