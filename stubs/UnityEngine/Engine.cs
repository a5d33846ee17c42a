// Stands in for the Unity engine, which can't run here: screen, time, logs, gizmos, layers and the inspector's attributes, with only what the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Set by the host (an example, a test).
	/// </summary>
	public static class Screen
	{
		public static int width;
		public static int height;
	}

	/// <summary>
	/// Set by the host before each frame.
	/// </summary>
	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	/// <summary>
	/// Writes what it would draw as one line on standard output.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius)
		{
			Console.Out.WriteLine("Gizmos.DrawSphere " + center + " radius " + radius.ToString(CultureInfo.InvariantCulture) + " " + color);
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Console.Out.WriteLine("Gizmos.DrawLine " + from + " to " + to + " " + color);
		}
	}

	/// <summary>
	/// The built-in layers keep their numbers; any other name takes the next free user layer from 8 on,
	/// as the project's layer settings would list it.
	/// </summary>
	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int nextUserLayer = 8;

		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int layer))
			{
				layer = nextUserLayer++;
				layers.Add(layerName, layer);
			}
			return layer;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
