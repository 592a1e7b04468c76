// Stand-in for the Unity engine, not the engine: plain 2D bodies and box colliders.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        // Forces added since the last physics step; the mass is 1.
        internal Vector2 force;

        public void AddForce(Vector2 force){
            this.force += force;
        }
    }

    // Every collider is a box in world units: scale is ignored.
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 min => (Vector2)transform.position + offset - size * 0.5f;
        internal Vector2 max => (Vector2)transform.position + offset + size * 0.5f;

        public bool IsTouching(Collider2D other){
            return live && other.live && overlaps(other);
        }

        internal bool live => enabled && gameObject.activeInHierarchy;

        // Overlapping or touching, with room for rounding.
        internal bool overlaps(Collider2D other){
            const float e = 0.001f;
            return min.x <= other.max.x + e && other.min.x <= max.x + e && min.y <= other.max.y + e && other.min.y <= max.y + e;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }
}
