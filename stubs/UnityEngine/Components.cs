// Stands in for the Unity engine's physics, animation, sound, sprite and UI components.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 force;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Forces are summed over the frame and act on a mass of 1.</summary>
        public void AddForce(Vector2 f) => force += f;
    }

    /// <summary>A box trigger area, centred on the object.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 p)
        {
            Vector2 d = p - (Vector2)transform.position;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
        }
    }

    /// <summary>Nothing is drawn: a trigger is printed, the states that scripts keep are not.</summary>
    public class Animator : Component
    {
        public void SetTrigger(string trigger) => Engine.Print(name + ": " + trigger);
        public void ResetTrigger(string trigger) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public void Play() => Engine.Print(name + ": sound at pitch " + pitch.ToString("0.00"));
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Component
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }
}
