// Stand-in for the Unity engine, not Unity's code: physics, camera, lights and renderers as the
// scripts use them. Colliders are world boxes (rotation ignored); an object's origin is its foot.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Bounds box => new Bounds(transform.position + center, size);
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves, and stops on the ground below; there are no walls.
        /// </summary>
        public void Move(Vector3 motion) => isGrounded = Physics.MoveOnGround(gameObject, motion);

        public bool isGrounded { get; private set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Transform transform;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unity's built-in layers; the project's own layers are numbers in DarkPathConsts.
        /// </summary>
        public static int NameToLayer(string layerName) =>
            Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName);
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// With no mask given, this stub hits every layer, Ignore Raycast included, unlike Unity,
        /// whose default mask leaves that layer out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~0) =>
            Cast(origin, direction, 0f, maxDistance, layerMask, true, null, out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) =>
            Cast(origin, direction, radius, Mathf.Infinity, ~0, true, null, out hitInfo);

        /// <summary>
        /// The nearest collider hit within maxDistance and the mask. A collider that holds the start
        /// is skipped; a sphere cast grows each box by the radius and hits the box's nearest point.
        /// </summary>
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool triggers, GameObject ignored, out RaycastHit hitInfo)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            bool found = false;
            var skipped = ignored == null ? new List<Transform>() : ignored.transform.Hierarchy().ToList();
            foreach (var collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || (collider.isTrigger && !triggers)) continue;
                if (skipped.Contains(collider.transform)) continue;

                Bounds box = collider.box;
                box.extents += new Vector3(radius, radius, radius);
                if (!Enters(box, origin, direction, out float distance, out Vector3 normal) || distance > nearest) continue;

                nearest = distance;
                found = true;
                Vector3 at = origin + direction * distance;
                Bounds solid = collider.box;
                for (int i = 0; i < 3; i++)
                {
                    at[i] = Math.Clamp(at[i], solid.min[i], solid.max[i]);
                }
                hitInfo = new RaycastHit { point = at, normal = normal, transform = collider.transform };
            }
            return found;
        }

        static bool Enters(Bounds box, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = float.NegativeInfinity;
            normal = Vector3.zero;
            float exit = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= origin[i] >= box.min[i] && origin[i] <= box.max[i];
                if (Math.Abs(direction[i]) < 1e-7f)
                {
                    if (origin[i] < box.min[i] || origin[i] > box.max[i]) return false;
                    continue;
                }
                float near = (box.min[i] - origin[i]) / direction[i];
                float far = (box.max[i] - origin[i]) / direction[i];
                if (near > far) (near, far) = (far, near);
                if (near > distance)
                {
                    distance = near;
                    normal = Vector3.zero;
                    normal[i] = -Math.Sign(direction[i]);
                }
                exit = Math.Min(exit, far);
            }
            return !inside && distance <= exit && distance >= 0f;
        }

        static List<Collider> Colliders() => Engine.Live<Collider>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves by motion and stops on the first solid thing below; true when it landed.
        /// </summary>
        internal static bool MoveOnGround(GameObject mover, Vector3 motion)
        {
            Vector3 position = mover.transform.position + new Vector3(motion.x, 0f, motion.z);
            RaycastHit ground = default;
            bool landed = motion.y < 0f && Cast(position + Vector3.up * 0.1f, Vector3.down, 0f, 0.1f - motion.y, ~0, false, mover, out ground);
            position.y = landed ? ground.point.y : position.y + motion.y;
            mover.transform.position = position;
            return landed;
        }

        /// <summary>
        /// Bodies fall and land; then each trigger that starts or stops overlapping a collider, one
        /// side holding a Rigidbody or CharacterController, tells both objects. A destroyed object
        /// gets no exit.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                // Gravity is fixed at 9.8 downward here, whereas Unity uses Physics.gravity, 9.81
                // downward unless changed; on landing the whole velocity, horizontal too, is
                // zeroed.
                body.velocity.y -= 9.8f * dt;
                if (MoveOnGround(body.gameObject, body.velocity * dt)) body.velocity = Vector3.zero;
            }

            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (Moves(a) || Moves(b)) && Overlap(a.box, b.box)) now.Add((a, b));
                }
            }
            // Only enter and exit are sent; Unity also sends OnTriggerStay each step while a pair
            // overlaps.
            foreach (var pair in now.Where(p => !touching.Contains(p)))
            {
                Tell(pair, "OnTriggerEnter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
            {
                Tell(pair, "OnTriggerExit");
            }
            touching = now;
        }

        static bool Moves(Collider collider) => collider is CharacterController || collider.GetComponent<Rigidbody>() != null;

        static bool Overlap(Bounds a, Bounds b) =>
            Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] && b.min[i] <= a.max[i]);

        static void Tell((Collider, Collider) pair, string message)
        {
            pair.Item1.gameObject.SendMessage(message, pair.Item2);
            pair.Item2.gameObject.SendMessage(message, pair.Item1);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        const float Width = 1920f, Height = 1080f;

        /// <summary>
        /// x and y run 0..1 across the view; z is the depth.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + local.x / (2f * halfHeight * Width / Height), 0.5f + local.y / (2f * halfHeight), local.z);
        }

        /// <summary>
        /// The screen is always 1920 by 1080 here, unlike Unity, which uses the camera's own pixel
        /// size.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Width, viewport.y * Height, viewport.z);
        }

        /// <summary>
        /// Takes pixels of a 1920 x 1080 screen.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((position.x / Width * 2f - 1f) * halfHeight * Width / Height, (position.y / Height * 2f - 1f) * halfHeight, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float range = 10f;
        public float intensity = 1f;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// bounds is a stored field that nothing in this stub updates, unlike Unity's Renderer,
        /// which computes it from what it draws.
        /// </summary>
        public Bounds bounds;
    }
}
