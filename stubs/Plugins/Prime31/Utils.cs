// Stand-in for Prime31.Utils (the plug-ins' shared helper), written for this project from how
// GameCenterController calls it: logObject prints the object with Debug.Log.
using System.Collections;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(describe(obj, 0));
		}

		private static string describe(object obj, int depth)
		{
			if (obj == null) return "null";
			if (obj is string) return "\"" + obj + "\"";
			System.Type t = obj.GetType();
			if (t.IsPrimitive || t.IsEnum || obj is decimal) return obj.ToString();
			if (depth > 3 || obj is UnityEngine.Object) return obj.ToString();

			StringBuilder sb = new StringBuilder();
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				sb.Append("{");
				bool first = true;
				foreach (DictionaryEntry e in dict)
				{
					sb.Append(first ? " " : ", ");
					first = false;
					sb.Append(e.Key).Append(": ").Append(describe(e.Value, depth + 1));
				}
				sb.Append(" }");
				return sb.ToString();
			}
			IEnumerable list = obj as IEnumerable;
			if (list != null)
			{
				sb.Append("[");
				bool first = true;
				foreach (object o in list)
				{
					sb.Append(first ? " " : ", ");
					first = false;
					sb.Append(describe(o, depth + 1));
				}
				sb.Append(" ]");
				return sb.ToString();
			}
			FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo[] props = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
			if (fields.Length == 0 && props.Length == 0) return obj.ToString();
			sb.Append(t.Name).Append(" {");
			bool firstMember = true;
			for (int i = 0; i < fields.Length; i++)
			{
				sb.Append(firstMember ? " " : ", ");
				firstMember = false;
				sb.Append(fields[i].Name).Append(": ").Append(describe(fields[i].GetValue(obj), depth + 1));
			}
			for (int i = 0; i < props.Length; i++)
			{
				if (!props[i].CanRead || props[i].GetIndexParameters().Length > 0) continue;
				object value;
				try
				{
					value = props[i].GetValue(obj, null);
				}
				catch (System.Exception)
				{
					continue;
				}
				sb.Append(firstMember ? " " : ", ");
				firstMember = false;
				sb.Append(props[i].Name).Append(": ").Append(describe(value, depth + 1));
			}
			sb.Append(" }");
			return sb.ToString();
		}
	}
}
