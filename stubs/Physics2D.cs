// Stand-in for the Unity engine's 2D physics, just enough for a stack: bodies fall under gravity, move
// by their velocity, rest on the first enabled collider below them and report new contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		/// <summary>
		/// Step never rotates a body, so this flag has no effect in this stub, unlike Unity, which
		/// rotates bodies unless it is set.
		/// </summary>
		FreezeRotation = 4
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public Vector2 velocity { get; set; }

		/// <summary>A force over one fixed step of 0.02 s.</summary>
		public void AddForce(Vector2 force)
		{
			velocity += force * (0.02f / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal Vector3 Min { get { return Center - HalfSize; } }
		internal Vector3 Max { get { return Center + HalfSize; } }
		Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, offset); } }
		Vector3 HalfSize
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Vector3(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f, 0f);
			}
		}

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D
	{
		const float Gravity = -9.81f;
		const float Epsilon = 1e-3f;
		internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal static void Step(float deltaTime)
		{
			List<BoxCollider2D> colliders = Host.Live<BoxCollider2D>().Where(c => c.enabled).ToList();
			// Each collider's body, looked up once a frame rather than in every pairing.
			Dictionary<BoxCollider2D, Rigidbody2D> bodyOf = colliders.ToDictionary(c => c, c => c.Body);
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			// Lowest first, so a body rests on where its support has just moved.
			foreach (Rigidbody2D body in Host.Live<Rigidbody2D>().Where(b => !b.isKinematic).OrderBy(b => Bottom(b, colliders, bodyOf)).ToList())
			{
				Vector2 velocity = body.velocity;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
				{
					velocity.x = 0f;
				}
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
				{
					velocity.y = 0f;
				}
				else
				{
					velocity.y += Gravity * body.gravityScale * deltaTime;
				}
				Vector3 move = velocity * deltaTime;
				(BoxCollider2D, BoxCollider2D) support = (null, null);
				foreach (BoxCollider2D own in colliders.Where(c => bodyOf[c] == body))
				{
					foreach (BoxCollider2D other in colliders.Where(c => bodyOf[c] != body && Overlap(own, c)))
					{
						float rise = other.Max.y - own.Min.y;
						if (rise <= Epsilon && rise >= move.y - Epsilon)
						{
							move.y = rise;
							support = (own, other);
						}
					}
				}
				if (support.Item1 != null)
				{
					velocity.y = 0f;
					touching.Add(support);
				}
				body.velocity = velocity;
				body.transform.position += move;
			}
			// Only contacts that are new this frame are reported, and only as OnCollisionEnter2D;
			// this stub sends no OnCollisionStay2D or OnCollisionExit2D, unlike Unity.
			foreach ((BoxCollider2D own, BoxCollider2D other) in touching.Where(t => !contacts.Contains(t)).ToList())
			{
				Report(own, other);
				Report(other, own);
			}
			contacts.Clear();
			contacts.UnionWith(touching);
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			// Only the x extents are compared and the y side is left to the rise test in Step, so
			// bodies never block each other sideways in this stub, unlike Unity.
			return a.Min.x < b.Max.x - Epsilon && b.Min.x < a.Max.x - Epsilon;
		}

		static float Bottom(Rigidbody2D body, List<BoxCollider2D> colliders, Dictionary<BoxCollider2D, Rigidbody2D> bodyOf)
		{
			return colliders.Where(c => bodyOf[c] == body).Select(c => c.Min.y).DefaultIfEmpty(body.transform.position.y).Min();
		}

		/// <summary>OnCollisionEnter2D to the side's body object (else its collider's), naming the other side.</summary>
		static void Report(BoxCollider2D receiver, BoxCollider2D other)
		{
			GameObject target = receiver.Body != null ? receiver.Body.gameObject : receiver.gameObject;
			Collision2D collision = new Collision2D { gameObject = other.Body != null ? other.Body.gameObject : other.gameObject };
			foreach (Component component in target.components.ToList())
			{
				Host.Send(component, "OnCollisionEnter2D", collision);
			}
		}
	}
}
