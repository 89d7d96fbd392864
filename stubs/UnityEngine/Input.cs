/*
 * Stand-in for the engine's input, camera and physics. The host sets the mouse and the Escape key
 * for the next frame; there is no touch screen. The camera maps the fixed screen linearly onto its
 * view. Rigidbodies fall under gravity; box colliders send trigger and collision messages; nothing
 * bounces and a raycast hits nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ForceMode { VelocityChange = 2 }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		static bool nextButton, button, wasButton, nextEscape, escape;
		static Vector3 nextMouse;

		public static bool touchSupported { get { return false; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Input.button && !wasButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Input.button && wasButton; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }

		/// <summary>For the host: the pointer's screen position and whether the button is held in the next frame.</summary>
		public static void SetMouse(Vector3 position, bool held) { nextMouse = position; nextButton = held; }
		/// <summary>For the host: the Escape (back) key goes down in the next frame.</summary>
		public static void PressEscape() { nextEscape = true; }

		internal static void BeginFrame()
		{
			wasButton = button;
			button = nextButton;
			mousePosition = nextMouse;
			escape = nextEscape;
			nextEscape = false;
		}

		internal static void Reset() { nextButton = button = wasButton = nextEscape = escape = false; }
	}

	public class Camera : Behaviour
	{
		/// <summary>The world width the screen's width spans, centred on the camera.</summary>
		public float viewWidth = 4;

		public static Camera main { get { return EngineHost.AllObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(); } }

		/// <summary>x and y scale linearly from the screen's centre by viewWidth / Screen.width; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float scale = viewWidth / Screen.Width;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.Width / 2f) * scale, p.y + (position.y - Screen.Height / 2f) * scale, p.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = ScreenToWorldPoint(position), direction = new Vector3(0, 0, 1) }; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }

		internal static void Simulate(float dt)
		{
			if(dt <= 0) return;
			List<GameObject> live = EngineHost.AllObjects.Where(o => o.activeInHierarchy).ToList();
			List<BoxCollider> boxes = live.SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
			foreach(Rigidbody body in live.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
			{
				if(body.destroyed || body.kinematic) continue;
				if(body.gravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				foreach(BoxCollider box in boxes)
				{
					if(box.destroyed || box.gameObject == body.gameObject) continue;
					bool inside = box.Contains(body.transform.position), was = body.inside.Contains(box);
					if(inside == was) continue;
					if(inside) body.inside.Add(box); else body.inside.Remove(box);
					if(box.isTrigger) body.gameObject.SendMessage(inside ? "OnTriggerEnter" : "OnTriggerExit", box);
					else if(inside) body.gameObject.SendMessage("OnCollisionEnter", new Collision(box.gameObject, body.velocity));
				}
			}
		}
	}

	public class Rigidbody : Component
	{
		internal bool kinematic, gravity = true;
		internal readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { set { } }
		public Quaternion rotation { set { transform.rotation = value; } }
		public Vector3 position { get { return transform.position; } }
		public bool isKinematic { set { kinematic = value; } }
		public bool useGravity { set { gravity = value; } }

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}

	/// <summary>An axis-aligned box of the given size about the object's position, scaled by its world scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal bool Contains(Vector3 point)
		{
			Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f, d = point - transform.position;
			return Math.Abs(d.x) <= Math.Abs(half.x) && Math.Abs(d.y) <= Math.Abs(half.y) && Math.Abs(d.z) <= Math.Abs(half.z);
		}
	}

	public class Collision
	{
		internal Collision(GameObject gameObject, Vector3 relativeVelocity) { this.gameObject = gameObject; this.relativeVelocity = relativeVelocity; }
		public GameObject gameObject { get; }
		public Vector3 relativeVelocity { get; }
	}
}
