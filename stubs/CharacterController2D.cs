// Replacement for Prime31's CharacterController2D: the calls the scripts make, written from them.
using System;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    /// <summary>Moves its body's box, stopped by the boxes of the platform layers.</summary>
    public class CharacterController2D : MonoBehaviour
    {
        const float edge = 1e-4f;
        public LayerMask platformMask;
        public LayerMask oneWayPlatformMask;
        [HideInInspector]
        public bool ignoreOneWayPlatformsThisFrame;
        [HideInInspector]
        public Vector3 velocity;
        public event Action<RaycastHit2D> onControllerCollidedEvent;
        public event Action<Collider2D> onTriggerEnterEvent;
        public event Action<Collider2D> onTriggerExitEvent;
        BoxCollider2D box;
        bool grounded;

        public bool isGrounded { get { return grounded; } }

        void Awake()
        {
            box = GetComponent<BoxCollider2D>();
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (onTriggerEnterEvent != null)
                onTriggerEnterEvent(col);
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (onTriggerExitEvent != null)
                onTriggerExitEvent(col);
        }

        /// <summary>
        /// Moves in x first, then in y, stopping at the faces of solid boxes on the mask layers,
        /// with no slope handling, unlike Prime31's controller, which casts rays from its box and
        /// climbs slopes up to its slope limit.
        /// </summary>
        public void move(Vector3 deltaMovement)
        {
            grounded = false;
            box.Box(out Vector2 min, out Vector2 max);
            Collider2D[] others = Engine.Colliders().Where(c => c != box && !c.isTrigger).ToArray();
            foreach (Collider2D other in others)
            {
                if ((platformMask & (1 << other.gameObject.layer)) == 0)
                    continue;
                other.Box(out Vector2 omin, out Vector2 omax);
                if (min.y < omax.y - edge && max.y > omin.y + edge)
                {
                    if (deltaMovement.x > 0 && max.x <= omin.x + edge && max.x + deltaMovement.x > omin.x)
                        deltaMovement.x = Stop(other, omin.x - max.x, new Vector2(-1, 0));
                    else if (deltaMovement.x < 0 && min.x >= omax.x - edge && min.x + deltaMovement.x < omax.x)
                        deltaMovement.x = Stop(other, omax.x - min.x, new Vector2(1, 0));
                }
            }
            min.x += deltaMovement.x;
            max.x += deltaMovement.x;
            foreach (Collider2D other in others)
            {
                int layer = 1 << other.gameObject.layer;
                bool solid = (platformMask & layer) != 0;
                bool oneWay = (oneWayPlatformMask & layer) != 0 && !ignoreOneWayPlatformsThisFrame;
                other.Box(out Vector2 omin, out Vector2 omax);
                if (!(solid || oneWay) || min.x >= omax.x - edge || max.x <= omin.x + edge)
                    continue;
                if (deltaMovement.y < 0 && min.y >= omax.y - edge && min.y + deltaMovement.y < omax.y)
                {
                    deltaMovement.y = Stop(other, omax.y - min.y, new Vector2(0, 1));
                    grounded = true;
                }
                else if (solid && deltaMovement.y > 0 && max.y <= omin.y + edge && max.y + deltaMovement.y > omin.y)
                    deltaMovement.y = Stop(other, omin.y - max.y, new Vector2(0, -1));
            }
            ignoreOneWayPlatformsThisFrame = false;
            transform.position += deltaMovement;
            if (Time.deltaTime > 0)
                velocity = deltaMovement / Time.deltaTime;
        }

        float Stop(Collider2D other, float allowed, Vector2 normal)
        {
            if (onControllerCollidedEvent != null)
                onControllerCollidedEvent(new RaycastHit2D { collider = other, normal = normal });
            return allowed;
        }
    }
}
