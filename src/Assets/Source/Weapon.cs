/*
 * Aims and fires a turret toward the parent Player's LookPosition. The pivot turns only in yaw and
 * the gun only in pitch, with downward pitch limited. Holding the left mouse button fires
 * projectiles at most once per cooldown. Without a Player above it in the hierarchy, Update does
 * nothing. Awake expects a VisualEffect on the muzzle.
 */
using UnityEngine;
using UnityEngine.VFX;

public class Weapon : MonoBehaviour
{
    [SerializeField]
    private float damage;
    [SerializeField]
    private float cooldown;
    [SerializeField]
    private float spread;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float lifetime;
    [SerializeField]
    private LayerMask layerMask;


    [Space]
    [SerializeField]
    private Projectile projectile;

    [SerializeField]
    private Transform pivot;
    [SerializeField]
    private Transform gun;
    [SerializeField]
    private Transform muzzle;

    [Space]
    [SerializeField]
    private float maxAngleX;

    private Player player;
    private VisualEffect muzzleFlashVFX;

    private float lastShotTime = 0;

    private void Awake() {
        muzzleFlashVFX = muzzle.GetComponent<VisualEffect>();
        player = GetComponentInParent<Player>();
    }

    void Update()
    {
        if (player == null) {
            return;
        }

        // The aim target is shifted by the muzzle's negated local position before both LookAt
        // calls.
        Vector3 localOffset = -muzzle.localPosition;

        // pivot aim
        pivot.LookAt(player.LookPosition + localOffset, transform.up);
        // Only yaw is kept, so the pivot turns about its local up axis.
        pivot.localEulerAngles = new Vector3(0f, pivot.localEulerAngles.y, 0f);


        // gun elevation
        gun.LookAt(player.LookPosition + localOffset, transform.up);
        // Only pitch is kept, because the pivot already supplies yaw.
        gun.localEulerAngles = new Vector3(gun.localEulerAngles.x, 0f, 0f);
        // Unity reports x from 0 to 360, and positive values tilt forward downward. Angles between
        // maxAngleX and 50 are clamped to maxAngleX, while upward aim, which reads near 360, is
        // left alone.
        if (gun.localEulerAngles.x > maxAngleX && gun.localEulerAngles.x < 50f) {
            gun.localEulerAngles = new Vector3(maxAngleX, gun.localEulerAngles.y, gun.localEulerAngles.z);
        }

        // fire weapon
        if (Input.GetKey(KeyCode.Mouse0) && lastShotTime < Time.time - cooldown) {
            lastShotTime = Time.time;
            Fire();
        }
    }

    private void Fire() {
        Projectile.Launch(projectile, muzzle.position, muzzle.forward, speed, spread, lifetime, layerMask, damage);
        muzzleFlashVFX.Play();
    }
}
