/*
 * Turns an object graph into JSON text by dispatching recursively on each value's runtime type.
 * SerializeObject and Serialize both go through SerializeInternal, which starts SerializeValue at
 * depth 0. Once all text is built, SerializeInternal rejects Json-format output longer than
 * MaxJsonLength. SerializeValue raises the depth and enforces RecursionLimit, and
 * SerializeValueInternal writes scalars itself. Dictionaries, enumerables and other objects go to
 * helpers that call SerializeValue again for each child. A reference-identity table of the objects
 * on the current path is passed down the recursion to detect cycles.
 */
#region Imports

using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Reflection;

#endregion

namespace BRIRENEX.Cloud.MyCloudData.Serialization
{
	/// <summary>
	/// Serializes objects into JavaScript Object Notation (JSON).
	/// </summary>

	public class JsonSerializer
	{
		/// <summary>
		/// Key that SerializeDictionary always writes first when a dictionary contains it.
		/// </summary>
		internal const string ServerTypeFieldName = "__type";
		/// <summary>
		/// The defaults allow nesting up to 100 levels and output of up to 2,097,152 characters.
		/// </summary>
		public JsonSerializer()
		{
			this.RecursionLimit = DefaultRecursionLimit;
			this.MaxJsonLength = DefaultMaxJsonLength;
		}

		#region Serialization

		// Gets or sets the value specifying the maximum length for 
		// JSON strings acceptable to the serializer.

		public int MaxJsonLength
		{
			get { return this.maxJsonLength; }
			set
			{
				// The limit is compared with StringBuilder.Length, so it counts characters, not
				// bytes.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("InvalidMaxJsonLength");
				}
				this.maxJsonLength = value;
			}
		}

		// Gets or sets the value specifying the limit for constraining 
		// the depth of objects being deserialized.

		public int RecursionLimit
		{
			get { return this.recursionLimit; }
			set
			{
				// With a limit of 1, only a top-level scalar or an empty container passes, because
				// any child is serialized at depth 2.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("InvalidRecursionLimit");
				}
				this.recursionLimit = value;
			}
		}

		/// <summary>
		/// Uses a fresh instance, so the default limits always apply here.
		/// </summary>
		internal static String SerializeObject(Object obj)
		{
			return new JsonSerializer().SerializeToString(obj);
		}

		private String SerializeToString(Object obj)
		{
			return SerializeToString(obj, SerializationFormat.Json);
		}

		private String SerializeToString(object obj, SerializationFormat format)
		{
			StringBuilder output = new StringBuilder();
			SerializeInternal(obj, output, format);
			return output.ToString();
		}

		// Serializes the object into the specified string builder.

		public void Serialize(object obj, StringBuilder output)
		{
			SerializeInternal(obj, output, SerializationFormat.Json);
		}

		/// <summary>
		/// The length check counts everything in the builder, including any text it held before the
		/// call. On failure, the builder keeps the text already written.
		/// </summary>
		internal void SerializeInternal(object obj, StringBuilder output, SerializationFormat format)
		{
			SerializeValue(obj, output, 0, null, format, null);
			if (format.Equals(SerializationFormat.Json) && output.Length > MaxJsonLength)
			{
				throw new InvalidOperationException("MaxJsonLengthExceeded");
			}
		}

		private static void SerializeBoolean(bool value, StringBuilder output)
		{
			output.Append(value ? "true" : "false");
		}

		private static void SerializeUri(Uri uri, StringBuilder output)
		{
			output.Append("\"").Append(uri.GetComponents(UriComponents.SerializationInfoString, UriFormat.UriEscaped)).Append("\"");
		}

		private static void SerializeGuid(Guid guid, StringBuilder output)
		{
			// Guid.ToString's default form, 32 hex digits with hyphens, written in quotes.
			output.Append("\"").Append(guid).Append("\"");
		}

		private static void SerializeDateTime(DateTime dateTime, StringBuilder output, SerializationFormat format)
		{
			if (format.Equals(SerializationFormat.Json))
			{
				output.Append("\"\\/Date(");
				// Ticks are 100 ns, so dividing the distance from the Unix epoch by 10000 gives
				// milliseconds. For example, 1970-01-01T00:00:01Z is 10,000,000 ticks after the
				// epoch, which becomes "\/Date(1000)\/". Earlier dates give negative numbers.
				output.Append((dateTime.ToUniversalTime().Ticks - DatetimeMinTimeTicks) / 10000);
				output.Append(")\\/\"");
			}
			else
			{
				// JavaScript format writes a constructor call with no surrounding quotes.
				output.Append("new Date(");
				output.Append((dateTime.ToUniversalTime().Ticks - DatetimeMinTimeTicks) / 10000);
				output.Append(")");
			}
		}

		[SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
		private void SerializeCustomObject(Object obj, StringBuilder output, Int32 depth, Hashtable objectsInUse, SerializationFormat format)
		{
			Boolean first = true;
			Type type = obj.GetType();

			output.Append('{');

			// Serialize fields
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Fields come before properties and are written under their CLR name, because
				// DataMember renaming applies only to properties.
				if (IsIgnored(field)) continue;
				if (!first) output.Append(',');

				SerializeString(field.Name, output); output.Append(':');
				SerializeValue(field.GetValue(obj), output, depth, objectsInUse, format, field);
				first = false;
			}

			// Serialize properties
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty))
			{
				if (IsIgnored(property)) continue;
				// Write-only properties and indexers are skipped, so only parameterless getters
				// are invoked.
				MethodInfo getMethod = property.GetGetMethod();
				if (getMethod == null) continue;
				if (getMethod.GetParameters().Length != 0) continue;
				if (!first) output.Append(',');

				SerializeString(GetSerializedName(property), output); output.Append(':');
				// The depth is passed unchanged because SerializeValue adds the level for this
				// child.
				SerializeValue(getMethod.Invoke(obj, null), output, depth, objectsInUse, format, property);
				first = false;
			}

			output.Append('}');
		}

		/// <summary>
		/// The first DataMember with a non-empty Name wins. For example,
		/// MyCloudDataOAuthToken.AccessToken is written as "access_token".
		/// </summary>
		private static String GetSerializedName(PropertyInfo property)
		{
			// If this is a DataContract then determine if there's a name
			// override via the DataMember attribute.
			foreach (DataMemberAttribute a in property.GetCustomAttributes(typeof(DataMemberAttribute), true))
			{
				if (!String.IsNullOrEmpty(a.Name)) return a.Name;
			}

			return property.Name;
		}

		/// <summary>
		/// Inherited IgnoreDataMember attributes also exclude a member.
		/// </summary>
		private static Boolean IsIgnored(MemberInfo member)
		{
			return member.IsDefined(typeof(IgnoreDataMemberAttribute), true);
		}

		[SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
		private void SerializeDictionary(IDictionary dictionary, StringBuilder output, Int32 depth, Hashtable objectsInUse, SerializationFormat format)
		{
			String key;
			Object value;

			output.Append('{');

			bool first = true;
			bool typeFieldWritten = false;

			// Writing the type key first puts it at the front of the object. The loop then skips
			// the next matching key exactly once, so the key is never written twice.
			if (dictionary.Contains(ServerTypeFieldName))
			{
				first = false;
				typeFieldWritten = true;
				SerializeDictionaryEntry(ServerTypeFieldName, dictionary[ServerTypeFieldName], output, depth, objectsInUse, format);
			}

			// Serialize key/value pairs.
			foreach (DictionaryEntry entry in dictionary)
			{
				// A non-string key throws after part of the object may already be in the output.
				if (!(entry.Key is string)) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "DictionaryTypeNotSupported", dictionary.GetType().FullName));

				key = (String)entry.Key; value = entry.Value;

				if (typeFieldWritten && string.Equals(key, ServerTypeFieldName, StringComparison.Ordinal))
				{
					typeFieldWritten = false; continue;
				}

				if (!first) output.Append(',');
				SerializeDictionaryEntry(key, value, output, depth, objectsInUse, format);
				first = false;
			}

			output.Append('}');
		}

		private void SerializeDictionaryEntry(string key, object value, StringBuilder output, Int32 depth, Hashtable objectsInUse, SerializationFormat format)
		{
			SerializeString(key, output); output.Append(':');
			// No member is passed, so enum errors raised for dictionary values do not name a
			// member.
			SerializeValue(value, output, depth, objectsInUse, format);
		}

		private void SerializeEnumerable(IEnumerable enumerable, StringBuilder output, Int32 depth, Hashtable objectsInUse, SerializationFormat format)
		{
			output.Append('[');

			Boolean first = true;
			foreach (Object item in enumerable)
			{
				if (!first) output.Append(',');
				SerializeValue(item, output, depth, objectsInUse, format);
				first = false;
			}
			output.Append(']');
		}

		private static void SerializeString(string value, StringBuilder output)
		{
			output.Append('\"');
			if (value != null)
			{
				foreach (Char ch in value)
				{
					if (ch == '\"' || ch == '\\') output.Append('\\').Append(ch);
					else if (ch < ' ') output.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (Int32)ch);
					else output.Append(ch);
				}
			}
			output.Append('\"');
		}

		[SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
		[SuppressMessage("Microsoft.Usage", "CA2301:EmbeddableTypesInContainersRule", MessageId = "r", Justification = "The API by design requires passing objects of other types")]
		private void SerializeValue(Object obj, StringBuilder output, Int32 depth, Hashtable objectsInUse, SerializationFormat format, MemberInfo currentMember = null)
		{
			// The depth is incremented before the comparison, so the top-level value is at depth 1
			// and each container level adds one.
			if ((depth = depth + 1) > recursionLimit)
			{
				throw new ArgumentException("DepthLimitExceeded");
			}

			SerializeValueInternal(obj, output, depth, objectsInUse, format, currentMember);
		}

		[SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
		[SuppressMessage("Microsoft.Usage", "CA2301:EmbeddableTypesInContainersRule", MessageId = "r", Justification = "The API by design requires passing objects of other types")]
		private void SerializeValueInternal(Object obj, StringBuilder output, int depth, Hashtable objectsInUse, SerializationFormat format, MemberInfo currentMember)
		{
			// Both null and DBNull.Value are written as JSON null.
			if (obj == null || DBNull.Value.Equals(obj))
			{
				output.Append("null");
				return;
			}

			String text = obj as String;
			if (text != null)
			{
				SerializeString(text, output);
				return;
			}

			if (obj is Char)
			{
				// The NUL character is treated as no value and written as null.
				if ((Char)obj == '\0')
				{
					output.Append("null");
					return;
				}
				SerializeString(obj.ToString(), output);
				return;
			}

			if (obj is Boolean)
			{
				SerializeBoolean((Boolean)obj, output);
				return;
			}

			if (obj is DateTime)
			{
				SerializeDateTime((DateTime)obj, output, format);
				return;
			}

			// The offset is removed by taking the UTC instant, so equal instants produce equal
			// text.
			if (obj is DateTimeOffset)
			{
				DateTimeOffset dateTimeOffset = (DateTimeOffset)obj;
				SerializeDateTime(dateTimeOffset.UtcDateTime, output, format);
				return;
			}

			if (obj is Guid)
			{
				SerializeGuid((Guid)obj, output);
				return;
			}

			Uri uri = obj as Uri;
			if (uri != null)
			{
				SerializeUri(uri, output);
				return;
			}

			if (obj is Double)
			{
				// The round-trip "r" format with the invariant culture keeps full precision and
				// always uses '.' as the decimal separator.
				output.Append(((Double)obj).ToString("r", CultureInfo.InvariantCulture));
				return;
			}

			if (obj is Single)
			{
				output.Append(((Single)obj).ToString("r", CultureInfo.InvariantCulture));
				return;
			}

			// This catches the remaining integral primitives and decimal; char, bool, double and
			// float were handled above. Primitives without IConvertible, such as IntPtr, fall back
			// to their ToString.
			if (obj.GetType().IsPrimitive || obj is Decimal)
			{
				IConvertible convertible = obj as IConvertible;
				if (convertible != null)
				{
					output.Append(convertible.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					output.Append(obj);
				}
				return;
			}

			Type type = obj.GetType();

			// Enums are written as their numeric value, so a member equal to 2 becomes 2. Enums
			// based on Int64 or UInt64 are rejected.
			if (type.IsEnum)
			{
				Type underlyingType = Enum.GetUnderlyingType(type);
				if (underlyingType == typeof(Int64) || underlyingType == typeof(UInt64))
				{
					if (currentMember == null)
					{
						throw new InvalidOperationException("InvalidEnumType");
					}
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "CannotSerializeMemberGeneric", currentMember.Name, currentMember.ReflectedType.FullName) + " " + "InvalidEnumType");
				}
				output.Append(((Enum)obj).ToString("D"));
				return;
			}

			// Each object is added before its children are serialized and removed in finally once
			// they are done. Only an object that reappears among its own descendants counts as
			// circular; the same object in sibling positions is allowed.
			try
			{
				// The first composite value on a path creates the table, and its descendants share
				// it through the parameter.
				if (objectsInUse == null)
				{
					objectsInUse = new Hashtable(new ReferenceComparer());
				}
				else if (objectsInUse.ContainsKey(obj))
				{
					throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "CircularReference", type.FullName));
				}

				objectsInUse.Add(obj, null);

				// IDictionary is tested before IEnumerable because dictionaries are also
				// enumerable and must come out as objects, not arrays.
				IDictionary dictionary = obj as IDictionary;
				if (dictionary != null)
				{
					SerializeDictionary(dictionary, output, depth, objectsInUse, format);
					return;
				}

				IEnumerable enumerable = obj as IEnumerable;
				if (enumerable != null)
				{
					SerializeEnumerable(enumerable, output, depth, objectsInUse, format);
					return;
				}

				SerializeCustomObject(obj, output, depth, objectsInUse, format);
			}
			finally
			{
				if (objectsInUse != null)
				{
					objectsInUse.Remove(obj);
				}
			}
		}
		#endregion

		#region Member Fields - Serialization

		private Int32 maxJsonLength;
		private Int32 recursionLimit;

		/// <summary>
		/// Identity comparison keeps objects that override Equals, such as two equal collections,
		/// from being mistaken for one another.
		/// </summary>
		private class ReferenceComparer : IEqualityComparer
		{
			bool IEqualityComparer.Equals(object x, object y)
			{
				return x == y;
			}

			int IEqualityComparer.GetHashCode(object obj)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
			}
		}
		#endregion

		#region Member Fields - Utility

		internal const Int32 DefaultRecursionLimit = 100;

		internal const Int32 DefaultMaxJsonLength = 1024 * 1024 * 2;

		/// <summary>
		/// Ticks of the Unix epoch in UTC, used as the zero point for dates.
		/// </summary>
		internal static readonly Int64 DatetimeMinTimeTicks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

		/// <summary>
		/// The format changes only the date syntax and whether the length limit applies.
		/// </summary>
		internal enum SerializationFormat
		{
			Json = 0,
			JavaScript = 1,
		}
		#endregion
	}
}
