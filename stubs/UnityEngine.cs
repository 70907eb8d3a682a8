// Stand-in for the Unity engine (UnityEngine), which the host program supplies.
// Only the members that Character_Behaviour.cs and the example, doing the engine's part, call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class GameObject
	{
		private static readonly List<GameObject> made = new List<GameObject>();
		public string tag;
		public Transform transform = new Transform();

		public GameObject()
		{
			made.Add(this);
		}

		// The newest object with that tag, as each run or test makes its own scene.
		public static GameObject FindWithTag(string tag)
		{
			// Any string serves as a tag here; Unity throws for an undefined one.
			return made.FindLast(each => each.tag == tag);
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			// Unlike Unity, runs neither Awake nor Start.
			T component = new T();
			component.gameObject = this;
			return component;
		}
	}

	public class Transform
	{
		public Vector3 position;

		public void Translate(Vector3 translation)
		{
			position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		// The zero vector where the two points meet.
		public Vector3 normalized
		{
			get
			{
				float length = magnitude;
				return length > 0 ? this * (1 / length) : this;
			}
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
		}
	}

	public static class Time
	{
		// Set by whoever runs the frames.
		public static float time;
		public static float deltaTime;
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
