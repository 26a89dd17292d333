// Stand-in for the Unity engine: JsonUtility with Unity's serialisation rules.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    // Serialised fields: public instance fields and non-public [SerializeField] ones, base class first, in
    // declaration order; never [NonSerialized], static, const or readonly ones, nor properties. Serialised
    // types: primitives, string, enums (as numbers), T[] and List<T> of those (one level), and classes and
    // structs marked [Serializable] (and UnityEngine structs such as Vector3). Other fields are skipped.
    public static class JsonUtility
    {
        const int max_depth_ = 10;
        static readonly CultureInfo invariant_ = CultureInfo.InvariantCulture;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fields_ = new ConcurrentDictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Only this one-argument form exists here; Unity also has ToJson(object, bool) for
        /// indented output and FromJsonOverwrite, and this stub provides neither.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var writer = new Writer();
            writer.WriteObject(obj, obj.GetType(), 0);
            return writer.ToString();
        }

        public static T FromJson<T>(string json) => FromJson(json, typeof(T)) is T result ? result : default;

        /// <summary>
        /// Private here, so only FromJson&lt;T&gt; can be called from outside; in Unity,
        /// FromJson(string, Type) is public as well.
        /// </summary>
        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (type.IsAbstract || type.IsInterface || type.IsSubclassOf(typeof(Object)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var members = Reader.ParseObject(json);
            object obj = CreateInstance(type);
            Populate(members, obj);
            return obj;
        }

        static FieldInfo[] FieldsOf(Type type) => fields_.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType) chain.Insert(0, c);
            var result = new List<FieldInfo>();
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        result.Add(f);
            return result.ToArray();
        });

        static bool IsScalar(Type type) =>
            type == typeof(string) || type.IsEnum || (type.IsPrimitive && type != typeof(IntPtr) && type != typeof(UIntPtr));

        // The element type of a one-dimensional array or List<T>, otherwise null.
        static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        static bool IsNested(Type type)
        {
            if (type.IsAbstract || type.IsInterface || type.IsPointer || type.ContainsGenericParameters) return false;
            string ns = type.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal)) return false; // Dictionary, Nullable...
            return type.IsDefined(typeof(SerializableAttribute), false) || (type.IsValueType && ns == "UnityEngine");
        }

        // Whether a field of this type is serialised in an object nested `depth` levels below the root.
        static bool IsSupported(Type type, int depth)
        {
            if (IsScalar(type)) return true;
            Type element = ElementType(type);
            if (element != null) return ElementType(element) == null && IsSupported(element, depth);
            return IsNested(type) && depth < max_depth_;
        }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static object Default(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;

        static void Populate(List<KeyValuePair<string, object>> members, object target)
        {
            FieldInfo[] fields = FieldsOf(target.GetType());
            foreach (var member in members)
            {
                FieldInfo field = Array.Find(fields, f => f.Name == member.Key);
                if (field != null && IsSupported(field.FieldType, 0) && TryConvert(member.Value, field.FieldType, out object value))
                    field.SetValue(target, value);
            }
        }

        // Converts a parsed JSON value to the type; false if it does not fit, and the field is then left alone.
        static bool TryConvert(object json, Type type, out object value)
        {
            value = null;
            string text = json is JsonNumber number ? number.Text : json is bool flag ? (flag ? "true" : "false") : json as string;
            if (type == typeof(string))
            {
                value = text;
                return json == null || text != null;
            }
            if (type == typeof(bool))
            {
                if (bool.TryParse(text, out bool b)) value = b;
                else if (double.TryParse(text, NumberStyles.Float, invariant_, out double d)) value = d != 0;
                return value != null;
            }
            if (type.IsPrimitive || type.IsEnum) return text != null && TryParseNumber(text, type, out value);
            Type element = ElementType(type);
            if (json == null)
            {
                value = element != null ? null : Default(type);
                return true;
            }
            if (element != null && json is List<object> items)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in items)
                    list.Add(TryConvert(item, element, out object converted) && converted != null ? converted : Default(element));
                if (!type.IsArray) value = list;
                else list.CopyTo((Array)(value = Array.CreateInstance(element, list.Count)), 0);
                return true;
            }
            if (element != null || !(json is List<KeyValuePair<string, object>> members)) return false;
            value = CreateInstance(type);
            Populate(members, value);
            return true;
        }

        // Numbers go to the field's type; "123" strings are accepted and fractions truncate for integers.
        static bool TryParseNumber(string text, Type type, out object value)
        {
            value = null;
            Type target = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
            bool real = double.TryParse(text, NumberStyles.Float, invariant_, out double d);
            if (target == typeof(float) || target == typeof(double))
            {
                value = target == typeof(float) ? (object)(float)d : d;
                return real;
            }
            long whole;
            if (long.TryParse(text, NumberStyles.Integer, invariant_, out long l)) whole = l;
            else if (ulong.TryParse(text, NumberStyles.Integer, invariant_, out ulong u)) whole = unchecked((long)u);
            else if (real) whole = (long)Math.Truncate(d);
            else return false;
            value = unchecked(Type.GetTypeCode(target) switch
            {
                TypeCode.Byte => (object)(byte)whole,
                TypeCode.SByte => (sbyte)whole,
                TypeCode.Int16 => (short)whole,
                TypeCode.UInt16 => (ushort)whole,
                TypeCode.Int32 => (int)whole,
                TypeCode.UInt32 => (uint)whole,
                TypeCode.UInt64 => (ulong)whole,
                TypeCode.Char => (char)whole,
                _ => whole,
            });
            if (type.IsEnum) value = Enum.ToObject(type, value);
            return true;
        }

        sealed record JsonNumber(string Text);

        sealed class Writer
        {
            readonly StringBuilder sb_ = new StringBuilder();

            public override string ToString() => sb_.ToString();

            // Writes the fields of the declared type (no polymorphism, as in Unity).
            public void WriteObject(object obj, Type type, int depth)
            {
                int count = Open('{');
                foreach (FieldInfo field in FieldsOf(type))
                {
                    if (!IsSupported(field.FieldType, depth)) continue;
                    Item(count++);
                    WriteString(field.Name);
                    sb_.Append(':');
                    WriteValue(field.GetValue(obj), field.FieldType, depth);
                }
                Close('}', count);
            }

            void WriteValue(object value, Type type, int depth)
            {
                Type element = ElementType(type);
                if (element != null)
                {
                    int count = Open('[');
                    foreach (object item in (IList)value ?? Array.Empty<object>())
                    {
                        Item(count++);
                        WriteValue(item, element, depth);
                    }
                    Close(']', count);
                }
                else if (!IsScalar(type)) WriteObject(value ?? CreateInstance(type), type, depth + 1);
                else if (value == null || value is string) WriteString((string)value ?? "");
                else if (value is bool flag) sb_.Append(flag ? "true" : "false");
                else if (value is char c) sb_.Append((int)c);
                else if (value is float f) WriteReal(f.ToString("R", invariant_));
                else if (value is double d) WriteReal(d.ToString("R", invariant_));
                else if (value is Enum) sb_.Append(Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(type)), invariant_));
                else sb_.Append(((IFormattable)value).ToString(null, invariant_));
            }

            // Unity writes whole floats with ".0" (1.0, not 1).
            void WriteReal(string text)
            {
                sb_.Append(text);
                if (text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0) sb_.Append(".0");
            }

            // Quotes, backslashes and control characters are escaped; other characters (Japanese...) are kept.
            void WriteString(string s)
            {
                sb_.Append('"');
                foreach (char c in s)
                {
                    int k = "\"\\\n\r\t\b\f".IndexOf(c);
                    if (k >= 0) sb_.Append('\\').Append("\"\\nrtbf"[k]);
                    else if (c < 0x20) sb_.Append("\\u").Append(((int)c).ToString("x4", invariant_));
                    else sb_.Append(c);
                }
                sb_.Append('"');
            }

            int Open(char c)
            {
                sb_.Append(c);
                return 0;
            }

            void Item(int index)
            {
                if (index > 0) sb_.Append(',');
            }

            void Close(char c, int count)
            {
                sb_.Append(c);
            }
        }

        // Parses JSON into List<KeyValuePair<string, object>> (objects), List<object> (arrays), string,
        // JsonNumber, bool and null; malformed JSON throws ArgumentException as in Unity.
        sealed class Reader
        {
            readonly string text_;
            int pos_;

            Reader(string text) { text_ = text; }

            public static List<KeyValuePair<string, object>> ParseObject(string text)
            {
                var reader = new Reader(text);
                reader.SkipSpace();
                if (reader.Peek() != '{') throw reader.Error("the top level is not an object");
                var result = (List<KeyValuePair<string, object>>)reader.ReadValue();
                reader.SkipSpace();
                if (reader.pos_ < text.Length) throw reader.Error("unexpected text after the object");
                return result;
            }

            object ReadValue()
            {
                SkipSpace();
                char c = Peek();
                if (c == '"') return ReadString();
                if (c == '{')
                {
                    pos_++;
                    var members = new List<KeyValuePair<string, object>>();
                    if (Take('}')) return members;
                    do
                    {
                        SkipSpace();
                        if (Peek() != '"') throw Error("expected a key");
                        string key = ReadString();
                        if (!Take(':')) throw Error("expected ':'");
                        members.Add(new KeyValuePair<string, object>(key, ReadValue()));
                    } while (Take(','));
                    return Take('}') ? members : throw Error("expected ',' or '}'");
                }
                if (c == '[')
                {
                    pos_++;
                    var items = new List<object>();
                    if (Take(']')) return items;
                    do items.Add(ReadValue()); while (Take(','));
                    return Take(']') ? items : throw Error("expected ',' or ']'");
                }
                int start = pos_;
                while (pos_ < text_.Length && (char.IsLetterOrDigit(text_[pos_]) || "+-.".IndexOf(text_[pos_]) >= 0)) pos_++;
                string word = text_.Substring(start, pos_ - start);
                if (word == "true" || word == "false") return word == "true";
                if (word == "null") return null;
                if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, invariant_, out _)) return new JsonNumber(word);
                pos_ = start;
                throw Error(pos_ < text_.Length ? "unexpected '" + text_[pos_] + "'" : "unexpected end");
            }

            string ReadString()
            {
                var sb = new StringBuilder();
                pos_++;
                while (true)
                {
                    if (pos_ >= text_.Length) throw Error("unterminated string");
                    char c = text_[pos_++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    char e = Peek();
                    int k = "\"\\/bfnrt".IndexOf(e);
                    pos_++;
                    if (k >= 0) sb.Append("\"\\/\b\f\n\r\t"[k]);
                    else if (e != 'u') throw Error("bad escape");
                    else if (pos_ + 4 <= text_.Length && ushort.TryParse(text_.AsSpan(pos_, 4), NumberStyles.AllowHexSpecifier, invariant_, out ushort unit))
                    {
                        sb.Append((char)unit); // a surrogate pair comes as two escapes, one UTF-16 unit each
                        pos_ += 4;
                    }
                    else throw Error("bad \\u escape");
                }
            }

            char Peek() => pos_ < text_.Length ? text_[pos_] : '\0';

            bool Take(char c)
            {
                SkipSpace();
                if (Peek() != c) return false;
                pos_++;
                return true;
            }

            void SkipSpace()
            {
                while (pos_ < text_.Length && char.IsWhiteSpace(text_[pos_])) pos_++;
            }

            Exception Error(string message) => new ArgumentException("JSON parse error: " + message + " at position " + pos_ + ".");
        }
    }
}
