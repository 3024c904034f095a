// Stand-ins for the small runtime library of the engine's script language (UnityScript.Lang),
// which no package registry serves, and for the analytics service the scripts report to (it prints each event).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> _items = new List<object>();
		public int length { get { return _items.Count; } }
		public object this[int index] { get { return _items[index]; } set { _items[index] = value; } }
		public void push(object value) { _items.Add(value); }
		public void splice(int start, int count) { _items.RemoveRange(start, count); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator { get { return Enumerable.Empty<object>().GetEnumerator(); } }
	}
}

namespace Google
{
	/// <summary>The analytics service: each event is printed.</summary>
	public static class analytics
	{
		public static void logEvent(string category, string action, string label) { Print(category, action, label); }
		public static void logEvent(string category, string action, string label, string name, int value) { Print(category, action, label, name, value); }
		static void Print(params object[] parts) { UnityEngine.Host.Print("[analytics] " + string.Join(", ", parts)); }
	}
}
