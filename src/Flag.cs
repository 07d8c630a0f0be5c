/*
 * A capturable flag whose particle effect is tinted green for the player's team and red otherwise;
 * FlagPoint.AddFlag fills its flagPoint.
 */
using UnityEngine;

public class Flag : ObjectBase
{
    public MeshCollider col { get; set; }
    public ParticleSystem fx { get; private set; }
    public FlagPoint flagPoint;
    public float speedFactor = 0.8f;

    private void Awake()
    {
        col = GetComponentInChildren<MeshCollider>();
        fx = GetComponentInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Colouring waits for Start because GameController sets ObjectTeam just after instantiating
    /// the flag and creates the player robot afterwards; both must exist by then.
    /// </summary>
    private void Start()
    {
        UpdateFxColor();
    }

    public void UpdateFxColor()
    {
        var main = fx.main;
        if (ObjectTeam == GameController.playerRobot.ObjectTeam)
        {
            main.startColor = new Color(Color.green.r, Color.green.g, Color.green.b, .6f);
        }
        else
        {
            main.startColor = new Color(Color.red.r, Color.red.g, Color.red.b, .6f);
        }
    }
}
