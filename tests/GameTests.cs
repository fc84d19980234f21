/*
 * Checks throttle, steering, turret aim, fire rate and projectile life by feeding input lines to
 * Game.Play and reading back object state.
 */
using UnityEngine;
using UnityEngine.VFX;
using Xunit;

public class GameTests {
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a fresh Load at time
    /// zero.
    /// </summary>
    public GameTests() => Game.Load();

    private static void Play(string line, int frames) {
        while (frames-- > 0) {
            Game.Play(line);
        }
    }

    [Fact]
    public void ThrottleEasesVelocity() {
        Play("W 400 300", 1);
        // The expected value is built from maxVelocity 50, velocityLerpK 2 and the 1/30 s frame,
        // which gives about 0.111.
        Assert.Equal(50 / 30f * 2 / 30f, Game.player.GetComponent<Rigidbody>().velocity.Z, 3);
        Play("W 400 300", 40);
        Play("S 400 300", 10);
        // The background is 200 wide, so the fill is expected at two thirds of that, about 133.3.
        Assert.Equal(200 * 2 / 3f, Game.thrustMeterFill.rectTransform.rect.width, 3);
    }

    [Fact]
    public void SteersAndRolls() {
        Play("D 600 400", 60);
        Assert.True(Game.player.GetComponent<Rigidbody>().angularVelocity is { X: < 0, Y: > 0, Z: < -1.99f });
    }

    [Fact]
    public void TurretAims() {
        Transform gun = Game.player.transform.children[0].children[0];
        Play("700 300", 1);
        Assert.True(System.Numerics.Vector3.Dot(gun.forward, Game.player.LookPosition.normalized) > .999f);
        Play("400 0", 1);
        // Mouse y 0 is the bottom edge, and the expected 20 degrees equals maxAngleX.
        Assert.Equal(20, gun.localEulerAngles.X, 3);
    }

    [Fact]
    public void FiresPerCooldown() {
        Play("Mouse0 400 300", 30);
        Play("400 300", 15);
        Assert.Equal(3, Game.Projectiles().Count);
        // The ship itself has no VisualEffect, so the search reaches the muzzle's.
        Assert.Equal(3, Game.player.GetComponentInChildren<VisualEffect>().plays);
    }

    [Fact]
    public void ProjectileFliesThenDies() {
        Play("Mouse0 400 300", 8);
        Transform shot = Assert.Single(Game.Projectiles()).transform;
        Play("400 300", 1);
        // The shot is expected at the muzzle's z of 2 plus one frame at speed 100.
        Assert.Equal(2 + 100 / 30f, shot.position.Z, 1);
        Play("400 300", 72);
        // The last component is the hitVFX copy, since Instantiate keeps the prefab's component
        // order.
        Assert.Equal(1, ((VisualEffect)shot.gameObject.components[^1]).plays);
        Assert.Single(Game.Projectiles());
        Play("400 300", 30);
        Assert.Empty(Game.Projectiles());
    }
}
