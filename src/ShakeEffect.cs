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

    public float decreaseFactor = 1f;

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
		// Shake starts at force and decays until it reaches zero or below; a swing still out then
		// is taken back at its next step.
		while (curForce > 0 || back)
		{
            if (freqTime <= 0)
            {
                freqTime = frequency;

                if (!back)
                {
                    prevDir = GetRandomDir;
                    prevAngle = GetRandomAngle;
                    // Moves out by an offset, then back by it, so the camera returns to where it
                    // was after each swing.
                    cam.transform.position += prevDir;
                    cam.transform.eulerAngles += prevAngle;
                    back = true;
                }
                else
                {
                    cam.transform.position -= prevDir;
                    cam.transform.eulerAngles -= prevAngle;
                    back = false;
                }
            }

            freqTime -= Time.deltaTime;
            // The rate shrinks by decreaseSlowDownSpeed each second, so decay slows over time at
            // any frame rate: with defaults the force runs out after about 1.06 s.
            curForce -= Time.deltaTime * (decrease *= Mathf.Pow(decreaseSlowDownSpeed, Time.deltaTime));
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
