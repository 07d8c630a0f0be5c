/*
 * Drives the bomb-range feedback for a robot. Every frequency seconds a coroutine measures the
 * distance from this object to each active entry in objectsToTestDistance and turns that object's
 * HP bar on or off. It also shows both particle circles and a warning sound while any enemy of the
 * player's team is inside the damage radius. The circle sizes come from owner.DamageRadius and
 * Bomb.effectiveRadiusPercent, so owner must be assigned before the sensor is enabled. Disabling
 * it hides the tracked bars and both circles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Сенсор бомбы. Показывает круги зоны действия взрыва, если вражеский робот в радиусе поражения,
/// и отображает HP бары объектов в радиусе.
/// </summary>
public class BombVisualSensor : MonoBehaviour
{
    /// <summary>
    /// Set from code rather than in the Inspector. Its DamageRadius sizes the circles and sets the
    /// check ranges.
    /// </summary>
    [HideInInspector]
    public Robot owner;

	public ParticleSystem fullDamageSensor;     //круг, показывающий зону нанесения полного урона бомбой
	public ParticleSystem partOfDamageSensor;   //круг, показывающий зону, попав в которую робот понесёт урон

    /// <summary>
    /// Seconds between distance checks in the coroutine.
    /// </summary>
    public float frequency = 0.2f;
    public Vector3 position = new Vector3(0f, -0.57f, 0f);   //должна быть центром робота, для того чтобы круг сенсора не выпрыгивал из робота

    //для проверки расстояния целей до робота
    public Dictionary<uint, ObjectBase> objectsToTestDistance = new Dictionary<uint, ObjectBase>();

    private void Awake()
    {
    }

    void OnEnable()
    {
        StartCoroutine(UpdateObjectsDistanceTimer());
    }

    void OnDisable()
    {
        // Guards against a missing game UI, and only bars whose IDs are in the dictionary are
        // touched.
        if (UIGame.Instance != null && UIGame.Instance.hpBar != null)
        {
            foreach (var pair in objectsToTestDistance)
            {
                if (UIGame.Instance.hpBar.ContainsKey(pair.Key) && UIGame.Instance.hpBar[pair.Key].gameObject != null)
                {
                    UIGame.Instance.hpBar[pair.Key].gameObject.SetActive(false);
                }  
            }
        }

        HideFullDamageSensor();
        HidePartOfDamageSensor();
    }

    public void ShowFullDamageSensor()
    {
        // Doubling turns a radius into the particle size across the circle: with DamageRadius 10,
        // the full-damage size is 10 * 0.5 * 2 = 10.
        float fullDamageRange = owner.DamageRadius * Bomb.effectiveRadiusPercent * 2f;
        var main = fullDamageSensor.main;
        main.startSize = fullDamageRange;

        var emission = fullDamageSensor.emission;
        // Emission is switched on before Play, and the Hide methods only switch emission off.
        emission.enabled = true;

        fullDamageSensor.Play();
    }
    public void ShowPartOfDamageSensor()
    {
        // With DamageRadius 10, the outer circle gets size 20.
        float partDamageRange = owner.DamageRadius * 2f;
        
        var main = partOfDamageSensor.main;
        main.startSize = partDamageRange;

        var emission = partOfDamageSensor.emission;
        emission.enabled = true;

        partOfDamageSensor.Play();
    }

    public void HideFullDamageSensor()
    {
        var emission = fullDamageSensor.emission;
        emission.enabled = false;
    }

    public void HidePartOfDamageSensor()
    {
        var emission = partOfDamageSensor.emission;
        emission.enabled = false;
    }

    //проверяем расстояния целей до робота: показываем HP бары тех, кто в радиусе,
    //и круги сенсора, если в радиусе есть враг
    private IEnumerator UpdateObjectsDistanceTimer()
    {
        // The delay counts down by frame time, so checks run about every frequency seconds instead
        // of every frame.
        float delay = frequency;
        bool fullDamageTarget = false;
        bool partDamageTarget = false;

        while (true)
        {
            if (delay <= 0f)
            {
                // Both flags are reset on each tick, so the circles hide as soon as no enemy is in
                // range.
                fullDamageTarget = false;
                partDamageTarget = false;
                delay = frequency;
                foreach (var pair in objectsToTestDistance)
                {
                    ObjectBase obj = pair.Value;
                    if (!obj.isActiveAndEnabled)
                    {
                        continue;
                    }

                    float distance = (transform.position - pair.Value.transform.position).magnitude;

                    //отображение HP бара если в обозреваемой области
                    if (distance <= owner.DamageRadius)
                    {
                        if (UIGame.Instance.hpBar.ContainsKey(obj.Id))
                        {
                            // A negative viewport z means the object is behind the camera.
                            float screenZ = Camera.main.WorldToViewportPoint(obj.transform.position).z;

                            //если объект вне экрана, то деактивируем бар, иначе активируем
                            if (screenZ < 0f)
                            {
                                UIGame.Instance.hpBar[obj.Id].gameObject.SetActive(false);
                            }
                            else
                            {
                                UIGame.Instance.hpBar[obj.Id].gameObject.SetActive(true);
                            }
                        }
                    }
                    else if (UIGame.Instance.hpBar.ContainsKey(obj.Id))
                    {
                        UIGame.Instance.hpBar[obj.Id].gameObject.SetActive(false);
                    }

                    // The player robot and its teammates still get the HP bar handling above but
                    // cannot trigger the circles. Team is compared with the player robot, not with
                    // owner.
                    if (obj == GameController.playerRobot 
                        || !obj.isActiveAndEnabled
                        || obj.ObjectTeam == GameController.playerRobot.ObjectTeam)
                    {
                        continue;
                    }

                    if (distance <= owner.DamageRadius * Bomb.effectiveRadiusPercent)
                    {
                        fullDamageTarget = true;
                    }

                    if (distance <= owner.DamageRadius )
                    {
                        partDamageTarget = true;
                    }
                }

                // Only partDamageTarget decides: any enemy within DamageRadius shows both circles.
                // Because this runs on every tick, the sound repeats about five times a second
                // with frequency 0.2.
                if (partDamageTarget)
                {
                    ShowFullDamageSensor();
                    ShowPartOfDamageSensor();

                    SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_nearTarget, 1f);
                }
                else
                {
                    HidePartOfDamageSensor();
                    HideFullDamageSensor();
                }
            }

            delay -= Time.deltaTime;

            yield return null;
        }
    }
}
