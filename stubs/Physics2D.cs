// Stand-in for Unity's 2D physics, plain: boxes with no rotation or scale, bodies that fall and rest
// on what they come down onto, and the enter messages of the first step in which two colliders touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A box around the object's position.
	/// </summary>
	public class Collider2D : Component {
		public Vector2 offset;
		public Vector2 size;
		public bool isTrigger;

		float X { get { return transform.position.x + offset.x; } }
		float Y { get { return transform.position.y + offset.y; } }
		internal float Top { get { return Y + size.y / 2; } }
		internal float Bottom { get { return Y - size.y / 2; } }

		/// <summary>
		/// Boxes that meet count as touching, within a skin of 0.01.
		/// </summary>
		internal bool Touches (Collider2D other) {
			return System.Math.Abs (X - other.X) <= (size.x + other.size.x) / 2 + 0.01f && System.Math.Abs (Y - other.Y) <= (size.y + other.size.y) / 2 + 0.01f;
		}

		internal bool Touches (Vector2 point, float radius) {
			float dx = System.Math.Max (System.Math.Abs (point.x - X) - size.x / 2, 0);
			float dy = System.Math.Max (System.Math.Abs (point.y - Y) - size.y / 2, 0);
			return dx * dx + dy * dy <= radius * radius;
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	public class Collision2D {
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();

		/// <summary>
		/// An active collider on the layers of layerMask that the circle touches, else null.
		/// </summary>
		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
			return Object.FindObjectsOfType<Collider2D> ().FirstOrDefault (c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Touches (point, radius));
		}

		/// <summary>
		/// One physics step: gravity of -9.81, the move by velocity, resting on a solid collider
		/// whose top the body comes down onto (at most 0.25 below it), then the enter messages.
		/// </summary>
		internal static void Simulate () {
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D> ();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D> ()) {
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += new Vector3 (body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
				Collider2D own = body.GetComponent<Collider2D> ();
				Collider2D[] others = colliders.Where (c => c.gameObject != body.gameObject).ToArray ();
				foreach (Collider2D other in others) {
					if (!own.isTrigger && !other.isTrigger && body.velocity.y <= 0 && own.Touches (other) && own.Bottom >= other.Top - 0.25f) {
						body.transform.position += new Vector3 (0, other.Top - own.Bottom, 0);
						body.velocity.y = 0;
					}
				}
				touching.UnionWith (others.Where (own.Touches).Select (other => (own, other)));
			}
			foreach ((Collider2D own, Collider2D other) in touching.Except (contacts).ToList ()) {
				Enter (own, other);
				Enter (other, own);
			}
			contacts = touching;
		}

		static void Enter (Collider2D self, Collider2D other) {
			if (self.isTrigger || other.isTrigger) {
				self.gameObject.SendMessage ("OnTriggerEnter2D", other);
			} else {
				self.gameObject.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
			}
		}
	}
}
