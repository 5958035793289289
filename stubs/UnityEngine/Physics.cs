// Stand-in for Unity (UnityEngine): physics components keep their state; a free body falls under gravity
// and drag (no collisions, no joint forces).
namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		// A continuous force over one physics step changes the velocity by F / m * dt.
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
		}

		public bool IsSleeping() { return velocity.sqrMagnitude < 0.005f * 0.005f; }

		// One physics step of every active body that is not kinematic.
		internal static void Simulate(float dt)
		{
			foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)o;
				if (body.isKinematic) continue;
				Vector3 v = body.velocity;
				if (body.useGravity) v += new Vector3(0f, -9.81f, 0f) * dt;
				v *= Mathf.Clamp01(1f - body.drag * dt);
				body.velocity = v;
				body.transform.position += v * dt;
			}
		}
	}

	// As in Unity, a joint brings the Rigidbody it works on.
	[RequireComponent(typeof(Rigidbody))]
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class SpringJoint : Joint
	{
		public float spring { get; set; } = 2f;
		public float damper { get; set; } = 0.2f;
		public float maxDistance { get; set; }
	}
}
