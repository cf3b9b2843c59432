// Stand-in for the engine's physics (UnityEngine), reported rather than simulated: a body moves
// by its velocity each frame, and contacts are those the host reports through Engine.Touch.
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType;
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // A velocity change, the one mode the scripts use.
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public bool IsTouchingLayers(int layerMask) =>
            enabled && Engine.contacts.Any(c => (c.Item1 == this && OnLayers(c.Item2, layerMask)) || (c.Item2 == this && OnLayers(c.Item1, layerMask)));

        static bool OnLayers(Collider2D other, int layerMask) => other != null && (layerMask & (1 << other.gameObject.layer)) != 0;
    }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public static class LayerMask
    {
        // The project's layer names, by number, as the host sets them.
        public static readonly string[] layerNames = new string[32];

        public static int NameToLayer(string layerName) => System.Array.IndexOf(layerNames, layerName);

        public static int GetMask(params string[] names) =>
            names.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
    }
}
