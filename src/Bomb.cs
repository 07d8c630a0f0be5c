using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Бомба. Носитель этого оружия атакует взрывом. Неожиданно, да?
/// </summary>
public class Bomb : IWeapon
{
    private float _damageRadius;
    private ObjectBase _owner;
    private GameObject _explodePref;

    //радиус поражения * _effectiveRadiusPercent = полный урон (если цель ближе этого радиуса,
    //то урон будет максимальным)
    public const float effectiveRadiusPercent = 0.5f;

    private float _explosionForceFactor = 1.5f;

    public Bomb(float dmgRadius, ObjectBase owner, GameObject explodePref)
    {
        _damageRadius = dmgRadius;
        _owner = owner;
        _explodePref = explodePref;
    }

    /// <summary>
    /// Targets within half the radius get factor 1. Beyond that the factor falls to 0 at maxRadius,
    /// and stays 0 past it: radius 10 and distance 8 gives 0.4.
    /// </summary>
    private float GetDamageFactor(float distance, float maxRadius)
        {
            float factor = 0f;
            float minRadius = maxRadius * effectiveRadiusPercent;

            if (distance <= minRadius)
            {
                factor = 1f;
            }
            else if (distance < maxRadius)
            {
                factor = (maxRadius - distance)/(maxRadius - minRadius);
            }

            return factor;
        }

    public void Shoot(int damage)
    {
        var explode = GameObject.Instantiate(_explodePref, _owner.transform.position, _owner.transform.rotation);

        var colliders = Physics.OverlapSphere(_owner.transform.position, _damageRadius);

        var hitRoots = new List<Transform>();
        for (int i = 0; i < colliders.Length; i++)
        {
            //каждую цель поражаем один раз, сколько бы коллайдеров у неё ни было
            if (hitRoots.Contains(colliders[i].transform.root))
            {
                continue;
            }
            hitRoots.Add(colliders[i].transform.root);

            //не наносим урон владельцу оружия
            if (colliders[i].transform.root.GetComponent<ObjectBase>() == _owner)
            {
                continue;
            }

            var target = colliders[i].transform.root.GetComponent<IDamage>();
            var rb = colliders[i].transform.root.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Force is applied before the team check, so teammates are pushed even when they
                // take no damage.
                rb.AddExplosionForce(damage * _explosionForceFactor, explode.transform.position, _damageRadius);
            }

            if (target != null)
            {
                //наносим урон только по вражеским командам
                var otherObject = colliders[i].transform.root.GetComponent<ITeam>();
                var owner = _owner.GetComponent<ITeam>();
                // Distance is measured to the collider's own transform, not the root.
                var distance = (_owner.transform.position - colliders[i].transform.position).magnitude;
                float actualDamage = damage * GetDamageFactor(distance, _damageRadius);

                //дружественный огонь если в конфиге выключен FF
                if (otherObject != null && owner != null && 
                    otherObject.ObjectTeam == owner.ObjectTeam && 
                    target.friendlyFire == false)
                {
                    continue;
                }

                // The cast to int truncates, so 0.8 × 7 = 5.6 deals 5.
                target.GetDamage((int)actualDamage, _owner);
            }
        }
    }
}
