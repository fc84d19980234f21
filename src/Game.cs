// The start: plays the Unity engine's part.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;

/// <summary>
/// Runs the game without the engine. Load builds a projectile prefab and a ship with player,
/// rigidbody, camera, thrust meter images and weapon, fills their private fields by reflection,
/// then sends Awake to the scene. Main feeds one input line per frame to Play and prints the
/// resulting time, meter width, velocities, look position and projectile count. Load must come
/// first, since Play and Main use the player and thrustMeterFill it sets.
/// </summary>
public static class Game {
    public static Player player;
    public static Image thrustMeterFill;

    public static void Main() {
        Load();
        while (Console.ReadLine() is string line) {
            Play(line);
            Rigidbody rb = player.GetComponent<Rigidbody>();
            Console.WriteLine($"{Time.time:F2} {thrustMeterFill.rectTransform.rect.width:F0} {rb.velocity:F1} {rb.angularVelocity:F1} {player.LookPosition:F0} {Projectiles().Count}");
        }
    }

    public static void Load() {
        GameObject prefab = new();
        // Clearing also drops every object left by an earlier Load, as each test calls Load anew.
        GameObject.scene.Clear(); // the prefab is not in the scene
        Time.time = 0;
        Time.deltaTime = 1 / 30f;
        Projectile projectile = prefab.AddComponent<Projectile>();
        Set(projectile, "meshRenderer", prefab.AddComponent<MeshRenderer>(), "trailRenderer", prefab.AddComponent<TrailRenderer>(),
            "trailVFX", prefab.AddComponent<VisualEffect>(), "hitVFX", prefab.AddComponent<VisualEffect>());

        GameObject ship = new();
        player = ship.AddComponent<Player>();
        Set(player, "maxVelocity", 50f, "velocityLerpK", 2f, "maxAngularVelocity", 2f, "angularVelocityLerpK", 4f);
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<Camera>();
        Image background = ship.AddComponent<Image>();
        background.rectTransform.sizeDelta = new(200, 20);
        thrustMeterFill = ship.AddComponent<Image>();
        Set(ship.AddComponent<UIManager>(), "thrustMeterBackground", background, "thrustMeterFill", thrustMeterFill);

        // The ship's first child is the pivot, the gun sits under it, and the muzzle sits two
        // units along the gun's local z.
        Transform pivot = new GameObject(ship.transform).transform, gun = new GameObject(pivot).transform;
        GameObject muzzle = new(gun);
        muzzle.transform.localPosition = new(0, 0, 2);
        muzzle.AddComponent<VisualEffect>();
        Set(ship.AddComponent<Weapon>(), "cooldown", .25f, "spread", 1f, "speed", 100f, "lifetime", 1.5f, "maxAngleX", 20f,
            "projectile", projectile, "pivot", pivot, "gun", gun, "muzzle", muzzle.transform);

        // Awake goes out only after every field is set. The prefab left the scene, so it gets none
        // here.
        GameObject.scene.ForEach(o => o.SendMessage("Awake"));
    }

    // a frame of 1/30 s: keys held, then the mouse
    public static void Play(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The last two words are the mouse x and y and all words before them are key names, so
        // "400 300" holds no keys.
        Input.held = words[..^2];
        Input.mousePosition = new(float.Parse(words[^2]), float.Parse(words[^1]), 0);
        Time.time += Time.deltaTime;

        // A null destroyTime never compares true, so only destroyed objects go. Destroy(o, 1.5f)
        // at time 0.5 removes o at the start of the first frame whose time reaches 2.0.
        GameObject.scene.RemoveAll(o => o.destroyTime <= Time.time);
        // The copy keeps objects instantiated during Update out of this frame's Update and
        // LateUpdate passes.
        List<GameObject> live = [.. GameObject.scene];
        live.ForEach(o => o.SendMessage("Update"));
        live.ForEach(o => o.SendMessage("LateUpdate"));
    }

    public static List<GameObject> Projectiles() => GameObject.scene.Where(o => o.GetComponent<Projectile>() != null).ToList();

    // as Unity sets [SerializeField] fields from the scene
    private static void Set(object target, params object[] fields) {
        for (int i = 0; i < fields.Length; i += 2) {
            // Arguments come in name and value pairs. Because of Members, a name must match a
            // non-public instance field declared on the target's own type.
            target.GetType().GetField((string)fields[i], GameObject.Members).SetValue(target, fields[i + 1]);
        }
    }
}
