using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ShakeEffect : MonoBehaviour
{
    public static ShakeEffect Instance;

    public float force = 1;
    public float anglePerForcePoint = 0.5f;

    public Camera cam { get; private set; }

    private float curForce;

    public float frequency = 0.15f;

    public float decreaseFactor = 0.1f;

    public float decreaseSlowDownSpeed = 0.9f;

    private Vector3 GetRandomDir
    {
        get
        {
            var dir = Random.insideUnitSphere * curForce;
            return dir;
        }
    }
    private Vector3 GetRandomAngle
    {
        get
        {
            // Each axis tilts within ±anglePerForcePoint * curForce degrees, so the tilt shrinks
            // with the force; force 1 gives ±0.5 at first.
            var angleX = Random.RandomRange(-anglePerForcePoint * curForce, anglePerForcePoint * curForce);
            var angleY = Random.RandomRange(-anglePerForcePoint * curForce, anglePerForcePoint * curForce);
            var angleZ = Random.RandomRange(-anglePerForcePoint * curForce, anglePerForcePoint * curForce);

            var angle = new Vector3(angleX, angleY, angleZ);
            return angle;
        }
    }

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}

        // Subscribed in Awake and removed in OnDestroy so the static event never calls a destroyed
        // camera.
        EventsContainer.OnSuicide += CheckSuicideEvent;

        cam = GetComponent<Camera>();
	}

	private void OnDestroy()
	{
        Instance = null;

        EventsContainer.OnSuicide -= CheckSuicideEvent;
    }

	public void CheckSuicideEvent(Robot robot)
    {
        if (robot == GameController.playerRobot)
        {
            EnableShaking();
        }
    }
   
	public void EnableShaking()
    {
        // A shake started during another runs alongside it; both change the camera position.
        ResetForce();
        StartCoroutine(ShakeTimer());
    }
	public void ResetForce()
    {
        curForce = 0;
    }

	public void TestShake()
	{
        EnableShaking();
    }

	private IEnumerator ShakeTimer()
	{
        float freqTime = frequency;
        float decrease = decreaseFactor;
        curForce = force;
        bool back = false;
        Vector3 prevDir = Vector3.zero;
        Vector3 prevAngle = Vector3.zero;
		// Shake starts at force and decays until it reaches zero or below.
		while (curForce > 0)
		{
            if (freqTime <= 0)
            {
                freqTime = frequency;

                if (!back)
                {
                    prevDir = GetRandomDir;
                    prevAngle = GetRandomAngle;
                    // Moves out by an offset, then back by twice it, so the camera swings to both
                    // sides of where it was.
                    cam.transform.position += prevDir;
                    cam.transform.eulerAngles += prevAngle;
                    back = true;
                }
                else
                {
                    cam.transform.position -= prevDir * 2;
                    cam.transform.eulerAngles -= prevAngle * 2;
                    back = false;
                }
            }

            freqTime -= Time.deltaTime;
            // The per-frame rate shrinks geometrically: with defaults 0.1*0.9, then 0.1*0.81, and
            // so on, so decay slows over time and a frame-rate drop changes how long the shake
            // lasts.
            curForce -= Time.deltaTime * (decrease *= decreaseSlowDownSpeed);
            yield return null;
		}

        ResetForce();
        yield return null;
    }

	public void OnReceiveDamage(uint sender, uint receiver, int val, bool crit, int absorbed)
	{
	}

	public void OnCollideWithBullet()
	{
		EnableShaking();
    }
}
