// Stand-in for Unity's 2D contact reporting (UnityEngine): the host says which colliders touch or part, and the
// trigger / collision messages go to both sides as Unity sends them.
namespace UnityEngine
{
    public static partial class UnityHost
    {
        public static void Contact(Collider2D a, Collider2D b, float normalImpulse = 0f)
        {
            DeliverContact(a, b, true, new[] { new ContactPoint2D(normalImpulse) });
        }

        public static void Separate(Collider2D a, Collider2D b)
        {
            DeliverContact(a, b, false, new ContactPoint2D[0]);
        }

        private static void DeliverContact(Collider2D a, Collider2D b, bool enter, ContactPoint2D[] contacts)
        {
            if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (a.isTrigger || b.isTrigger)
            {
                string method = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                SendToColliderSide(a, method, b);
                SendToColliderSide(b, method, a);
            }
            else
            {
                string method = enter ? "OnCollisionEnter2D" : "OnCollisionExit2D";
                SendToColliderSide(a, method, new Collision2D(b, a, contacts));
                SendToColliderSide(b, method, new Collision2D(a, b, contacts));
            }
        }

        // The collider's GameObject, then its rigidbody's GameObject when that is another object.
        private static void SendToColliderSide(Collider2D collider, string method, object arg)
        {
            GameObject go = collider.gameObject;
            Rigidbody2D body = collider.attachedRigidbody;
            go.InternalSendMessage(method, arg);
            if (body != null && body.gameObject != go)
            {
                body.gameObject.InternalSendMessage(method, arg);
            }
        }
    }
}
