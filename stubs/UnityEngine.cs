// A stand-in for the Unity engine: no physics, nothing drawn.
global using Mathf = System.MathF;
global using Quaternion = System.Numerics.Quaternion;
global using Vector2 = System.Numerics.Vector2;
global using Vector3 = System.Numerics.Vector3;
using System.Numerics;
using System.Reflection;

namespace UnityEngine;

public static class UnityNames {
    extension(Vector3 v) {
        public float x => v.X;
        public float y => v.Y;
        public float z => v.Z;
        public float magnitude => v.Length();
        public Vector3 normalized => Vector3.Normalize(v);
    }

    extension(Vector2 v) {
        public float y => v.Y;
    }

    extension(MathF) {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    extension(Quaternion) {
        // CreateWorld looks down -z
        public static Quaternion LookRotation(Vector3 forward, Vector3? up = null) =>
            Quaternion.CreateFromRotationMatrix(Matrix4x4.CreateWorld(default, -forward, up ?? Vector3.UnitY));
    }
}

public static class Random {
    /// <summary>
    /// Max is never returned in this stub, since NextSingle stays below 1, unlike Unity's float
    /// Range, which includes max.
    /// </summary>
    public static float Range(float min, float max) => float.Lerp(min, max, System.Random.Shared.NextSingle());
}

public static class Time {
    public static float time, deltaTime;
}

public enum KeyCode { W, S, A, D, Mouse0 }

public static class Input {
    public static string[] held = [];
    public static Vector3 mousePosition;
    public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
}

public static class Screen {
    /// <summary>
    /// The size is fixed in this stub, unlike Unity, which reports the real window.
    /// </summary>
    public static int width = 800, height = 600;
}

public class SerializeField : Attribute { }

public class Space : Attribute { }

public record struct LayerMask(int value) {
    public static implicit operator int(LayerMask mask) => mask.value;
}

public struct Ray(Vector3 origin, Vector3 direction) {
    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct RaycastHit {
    public Vector3 point;
}

public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(default, default, out hit, 0, 0);

    /// <summary>
    /// Every raycast misses in this stub, unlike Unity, which tests the scene's colliders.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
        hit = default;
        return false;
    }
}

public record struct Rect(float width);

public class RectTransform {
    public Vector2 sizeDelta;
    /// <summary>
    /// The width here is just sizeDelta.X, whereas Unity's rect also depends on the anchors.
    /// </summary>
    public Rect rect => new(sizeDelta.X);
}

public class Object {
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

    public float? destroyTime;

    public static void Destroy(Object obj, float t = 0) => obj.destroyTime = Time.time + t;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        GameObject copy = new();
        copy.transform.localPosition = position;
        copy.transform.localRotation = rotation;
        copy.components.AddRange(original.components.Skip(1).Select(c => (Component)c.MemberwiseClone()));
        // the copies refer to each other
        foreach (Component c in copy.components) {
            c.gameObject = copy;
            foreach (FieldInfo f in c.GetType().GetFields(Members)) {
                if (f.GetValue(c) is Component o && o.gameObject == original) {
                    f.SetValue(c, copy.components[original.components.IndexOf(o)]);
                }
            }
        }
        copy.SendMessage("Awake");
        return copy;
    }
}

public class GameObject : Object {
    public static List<GameObject> scene = [];

    public List<Component> components = [];
    public Transform transform;

    public GameObject(Transform parent = null) {
        transform = AddComponent<Transform>();
        transform.parent = parent;
        parent?.children.Add(transform);
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() {
        components.Add(new T { gameObject = this });
        return (T)components[^1];
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName) => components.ForEach(c => c.GetType().GetMethod(methodName, Members)?.Invoke(c, null));
}

public class Component : Object {
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() =>
        GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class Transform : Component {
    private const float Deg2Rad = MathF.PI / 180;

    public Transform parent;
    public List<Transform> children = [];
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.Identity;

    private Quaternion parentRotation => parent?.rotation ?? Quaternion.Identity;
    public Quaternion rotation => parentRotation * localRotation;

    public Vector3 position {
        get => (parent?.position ?? default) + Vector3.Transform(localPosition, parentRotation);
        set => localPosition += Vector3.Transform(value - position, Quaternion.Inverse(parentRotation));
    }

    public Vector3 forward => Vector3.Transform(Vector3.UnitZ, rotation);
    public Vector3 right => Vector3.Transform(Vector3.UnitX, rotation);
    public Vector3 up => Vector3.Transform(Vector3.UnitY, rotation);

    // read back in 0..360, as Unity does
    public Vector3 localEulerAngles {
        get {
            Matrix4x4 m = Matrix4x4.CreateFromQuaternion(localRotation);
            return new(Degrees(MathF.Asin(-m.M32)), Degrees(MathF.Atan2(m.M31, m.M33)), Degrees(MathF.Atan2(m.M12, m.M22)));
        }
        set => localRotation = Quaternion.CreateFromYawPitchRoll(value.Y * Deg2Rad, value.X * Deg2Rad, value.Z * Deg2Rad);
    }

    private static float Degrees(float radians) => (radians / Deg2Rad + 360) % 360;

    public void LookAt(Vector3 target, Vector3 worldUp) =>
        localRotation = Quaternion.Inverse(parentRotation) * Quaternion.LookRotation(target - position, worldUp);
}

public class MonoBehaviour : Component { }

public class Rigidbody : Component {
    public Vector3 velocity, angularVelocity;
}

public class MeshRenderer : Component { }

public class TrailRenderer : Component { }

// 60 degrees high
public class Camera : Component {
    public Ray ScreenPointToRay(Vector3 position) => new(transform.position, Vector3.Normalize(Vector3.Transform(
        new(position.X - Screen.width / 2f, position.Y - Screen.height / 2f, Screen.height * MathF.Sqrt(3) / 2), transform.rotation)));
}
