// Stand-in for the UnityScript and Boo runtimes (UnityScript.Lang.dll, Boo.Lang.dll): the helper
// calls that converted scripts make for parsing, enumeration, coercion and operators.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        /// The leading integer of the text, as a script's parseInt reads it; 0 when there is none.
        public static int parseInt(string value)
        {
            var m = Regex.Match(value ?? "", @"^\s*[-+]?\d+");
            return m.Success ? int.Parse(m.Value, CultureInfo.InvariantCulture) : 0;
        }
        public static int parseInt(float value) => (int)value;
        public static int parseInt(int value) => value;
        public static float parseFloat(string value)
        {
            var m = Regex.Match(value ?? "", @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
            return m.Success ? float.Parse(m.Value, CultureInfo.InvariantCulture) : 0;
        }
        public static float parseFloat(float value) => value;
        public static float parseFloat(int value) => value;
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object o) => o == null ? Enumerable.Empty<object>().GetEnumerator() : ((IEnumerable)o).GetEnumerator();
        /// Writes a value-type element back into the enumerated collection; references need nothing.
        public static void Update(IEnumerator e, object value) { }
        public static Type GetTypeOf(object o) => o?.GetType();
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            var op = value.GetType().GetMethods().Concat(toType.GetMethods())
                .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (op == null) throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
            return op.Invoke(null, new[] { value });
        }
        public static bool EqualityOperator(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            return a.Equals(b);
        }
        public static string op_Addition(object a, object b) => Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
        public static int UnboxInt32(object o) => Convert.ToInt32(o, CultureInfo.InvariantCulture);
        public static float UnboxSingle(object o) => Convert.ToSingle(o, CultureInfo.InvariantCulture);
    }
}
