// Replacement of the UnityScript / Boo runtime that the ported scripts call (Boo.Lang.Runtime.RuntimeServices,
// UnityScript.Lang.Array, UnityRuntimeServices, UnityBuiltins, DuckTypedAttribute). It does the real work by
// reflection and plain arithmetic: operators really add and compare, Invoke really calls the method by name,
// parseInt/parseFloat really parse (culture invariant).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Boo.Lang
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

		static bool IsNumber(object o) => o is int || o is float || o is double || o is long || o is short || o is byte || o is bool;

		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null) return a == null && b == null || (a ?? b) is UnityEngine.Object o && !o;
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}

		public static object InvokeBinaryOperator(string op, object a, object b)
		{
			if (op == "op_Addition" && (a is string || b is string)) return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
			if (IsNumber(a) && IsNumber(b))
			{
				bool whole = !(a is float || a is double || b is float || b is double);
				double x = Convert.ToDouble(a), y = Convert.ToDouble(b);
				switch (op)
				{
					case "op_Addition": return Number(x + y, whole, a, b);
					case "op_Subtraction": return Number(x - y, whole, a, b);
					case "op_Multiply": return Number(x * y, whole, a, b);
					case "op_Division": return whole ? (object)(int)(Convert.ToInt64(a) / Convert.ToInt64(b)) : Number(x / y, false, a, b);
					case "op_Modulus": return Number(x % y, whole, a, b);
					case "op_GreaterThan": return x > y;
					case "op_LessThan": return x < y;
					case "op_GreaterThanOrEqual": return x >= y;
					case "op_LessThanOrEqual": return x <= y;
					case "op_Equality": return x == y;
					case "op_Inequality": return x != y;
				}
			}
			MethodInfo m = new[] { a?.GetType(), b?.GetType() }.Where(t => t != null)
				.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(x => x.Name == op && x.GetParameters().Length == 2);
			if (m == null) throw new InvalidOperationException(op + " is not defined for " + a?.GetType().Name + " and " + b?.GetType().Name);
			return m.Invoke(null, new[] { a, b });
		}

		static object Number(double v, bool whole, object a, object b)
		{
			if (whole) return (int)v;
			return a is double || b is double ? (object)v : (float)v;
		}

		public static string op_Addition(string a, string b) => a + b;

		public static bool ToBool(object o) => o switch
		{
			null => false,
			bool b => b,
			string s => s.Length > 0,
			UnityEngine.Object u => u,
			_ when IsNumber(o) => Convert.ToDouble(o) != 0,
			_ => true
		};

		public static int UnboxInt32(object o) => o is string s ? int.Parse(s, CultureInfo.InvariantCulture) : Convert.ToInt32(o);
		public static float UnboxSingle(object o) => o is string s ? float.Parse(s, CultureInfo.InvariantCulture) : Convert.ToSingle(o);

		/// <summary>target[args] (name empty) or target.name[args].</summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			if (!string.IsNullOrEmpty(name)) target = GetProperty(target, name);
			if (target is IList l) return l[Convert.ToInt32(args[0])];
			return target.GetType().GetProperty("Item", Members).GetValue(target, args);
		}

		/// <summary>target[args...] = last arg.</summary>
		public static object SetSlice(object target, string name, object[] args)
		{
			if (!string.IsNullOrEmpty(name)) target = GetProperty(target, name);
			object value = args[args.Length - 1];
			if (target is Array a) a.SetValue(Convert.ChangeType(value, a.GetType().GetElementType()), Convert.ToInt32(args[0]));
			else if (target is IList l) l[Convert.ToInt32(args[0])] = value;
			else target.GetType().GetProperty("Item", Members).SetValue(target, value, args.Take(args.Length - 1).ToArray());
			return value;
		}

		public static object GetProperty(object target, string name)
		{
			Type t = target.GetType();
			PropertyInfo p = t.GetProperty(name, Members);
			if (p != null) return p.GetValue(target);
			FieldInfo f = t.GetField(name, Members);
			if (f != null) return f.GetValue(target);
			throw new MissingMemberException(t.Name, name);
		}

		/// <summary>Sets a field or property; on a boxed struct the box itself changes (PropagateValueTypeChanges writes it back).</summary>
		public static object SetProperty(object target, string name, object value)
		{
			Type t = target.GetType();
			PropertyInfo p = t.GetProperty(name, Members);
			if (p != null) { p.SetValue(target, ConvertTo(value, p.PropertyType)); return value; }
			FieldInfo f = t.GetField(name, Members);
			if (f == null) throw new MissingMemberException(t.Name, name);
			f.SetValue(target, ConvertTo(value, f.FieldType));
			return value;
		}

		internal static object ConvertTo(object v, Type to) => v == null || to.IsInstanceOfType(v) ? v : Convert.ChangeType(v, to, CultureInfo.InvariantCulture);

		/// <summary>Calls the method by name; on a Type, its static method (a lone params parameter takes all the arguments).</summary>
		public static object Invoke(object target, string name, object[] args)
		{
			Type type = target as Type ?? target.GetType();
			MethodInfo m = type.GetMethods(Members).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length
				&& x.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a) || IsNumber(a) && p.ParameterType.IsPrimitive).All(ok => ok));
			if (m == null && (m = type.GetMethods(Members).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 1
				&& x.GetParameters()[0].IsDefined(typeof(ParamArrayAttribute), false))) != null)
			{
				Type e = m.GetParameters()[0].ParameterType.GetElementType();
				Array packed = Array.CreateInstance(e, args.Length);
				for (int i = 0; i < args.Length; i++) packed.SetValue(ConvertTo(args[i], e), i);
				args = new object[] { packed };
			}
			if (m == null) throw new MissingMethodException(type.Name, name);
			return m.Invoke(target is Type ? null : target, m.GetParameters().Select((p, i) => ConvertTo(args[i], p.ParameterType)).ToArray());
		}
	}
}

namespace UnityScript.Lang
{
	using Boo.Lang.Runtime;

	/// <summary>UnityScript's growable Array.</summary>
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(int capacity) { for (int i = 0; i < capacity; i++) InnerList.Add(null); }
		/// <summary>The items; a lone collection given (not a string) is copied item by item, as new Array(builtinArray).</summary>
		public Array(params object[] items)
		{
			foreach (object o in items.Length == 1 && items[0] is IEnumerable e && !(items[0] is string) ? e.Cast<object>() : items) InnerList.Add(o);
		}
		/// <summary>
		/// Read-only here, unlike UnityScript's own Array, whose length can also be set to grow or
		/// cut the array.
		/// </summary>
		public int length => Count;
		public object this[int index]
		{
			get => InnerList[index];
			set { while (Count <= index) InnerList.Add(null); InnerList[index] = value; }
		}
		/// <summary>
		/// Only Add and Push are given in this stub; UnityScript's Array also has Pop, Shift,
		/// Unshift, Join, Sort, RemoveAt and others.
		/// </summary>
		public void Add(object o) => InnerList.Add(o);
		public int Push(object o) { InnerList.Add(o); return Count; }
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) => RuntimeServices.Invoke(target, name, args);
		public static object GetProperty(object target, string name) => RuntimeServices.GetProperty(target, name);

		/// <summary>Writes changed boxed structs back into their owners, innermost first, until the value is an object (held by reference).</summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange c in changes) { if (!(c.Value is ValueType)) break; c.Apply(); }
		}

		public abstract class ValueTypeChange
		{
			public object Target, Value;
			protected ValueTypeChange(object target, object value) { Target = target; Value = value; }
			internal abstract void Apply();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public string Member;
			public MemberValueTypeChange(object target, string member, object value) : base(target, value) { Member = member; }
			internal override void Apply() => RuntimeServices.SetProperty(Target, Member, Value);
		}

		public class SliceValueTypeChange : ValueTypeChange
		{
			public object Index;
			public SliceValueTypeChange(object target, object index, object value) : base(target, value) { Index = index; }
			internal override void Apply() => RuntimeServices.SetSlice(Target, string.Empty, new[] { Index, Value });
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s) => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
		public static int parseInt(float f) => (int)f;
		public static int parseInt(int i) => i;
		public static float parseFloat(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		public static float parseFloat(float f) => f;
		public static float parseFloat(int i) => i;
	}
}
