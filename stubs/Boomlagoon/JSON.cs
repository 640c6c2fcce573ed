// Stand-in for the Boomlagoon JSON library (plain, for running the scripts without Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// The kinds of value a JSON text holds.
    /// </summary>
    internal enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }

    /// <summary>
    /// One JSON value: a string, a number, an object, an array, a boolean or null.
    /// Strings, numbers, booleans and objects turn into values on their own.
    /// </summary>
    public class JSONValue
    {
        internal JSONValueType Type;
        internal string Str;
        internal double Number;
        internal JSONObject Obj;
        internal List<JSONValue> Array;
        internal bool Boolean;

        private JSONValue(JSONValueType type)
        {
            Type = type;
        }

        internal static JSONValue Null()
        {
            return new JSONValue(JSONValueType.Null);
        }

        internal static JSONValue FromArray(List<JSONValue> items)
        {
            return new JSONValue(JSONValueType.Array) { Array = items };
        }

        public static implicit operator JSONValue(string str)
        {
            if (str == null)
            {
                return Null();
            }
            return new JSONValue(JSONValueType.String) { Str = str };
        }

        public static implicit operator JSONValue(double number)
        {
            return new JSONValue(JSONValueType.Number) { Number = number };
        }

        public static implicit operator JSONValue(bool boolean)
        {
            return new JSONValue(JSONValueType.Boolean) { Boolean = boolean };
        }

        public static implicit operator JSONValue(JSONObject obj)
        {
            if (obj == null)
            {
                return Null();
            }
            return new JSONValue(JSONValueType.Object) { Obj = obj };
        }

        /// <summary>
        /// The value as compact JSON text.
        /// </summary>
        public override string ToString()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, JSONObject.WriterOptions))
                {
                    Write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal void Write(Utf8JsonWriter writer)
        {
            switch (Type)
            {
                case JSONValueType.String:
                    writer.WriteStringValue(Str);
                    break;
                case JSONValueType.Number:
                    // JSON has no NaN nor infinities: they are written as null, which reads back
                    // as a missing number.
                    if (double.IsNaN(Number) || double.IsInfinity(Number))
                    {
                        writer.WriteNullValue();
                    }
                    else
                    {
                        writer.WriteNumberValue(Number);
                    }
                    break;
                case JSONValueType.Object:
                    Obj.Write(writer);
                    break;
                case JSONValueType.Array:
                    writer.WriteStartArray();
                    foreach (JSONValue item in Array)
                    {
                        item.Write(writer);
                    }
                    writer.WriteEndArray();
                    break;
                case JSONValueType.Boolean:
                    writer.WriteBooleanValue(Boolean);
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }

        internal static JSONValue FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return JSONObject.FromElement(element);
                case JsonValueKind.Array:
                    var items = new List<JSONValue>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        items.Add(FromElement(item));
                    }
                    return FromArray(items);
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    double number;
                    if (!element.TryGetDouble(out number))
                    {
                        number = double.Parse(element.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                    return number;
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return Null();
            }
        }
    }

    /// <summary>
    /// A JSON object: named values kept in the order they were added.
    /// </summary>
    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        internal static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Indented = false
        };

        private readonly List<KeyValuePair<string, JSONValue>> _pairs = new List<KeyValuePair<string, JSONValue>>();
        private readonly Dictionary<string, int> _indices = new Dictionary<string, int>();

        /// <summary>
        /// Adds the value under the key; a key already present gets the new value in its place.
        /// </summary>
        public void Add(string key, JSONValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (value == null)
            {
                value = JSONValue.Null();
            }
            int index;
            if (_indices.TryGetValue(key, out index))
            {
                _pairs[index] = new KeyValuePair<string, JSONValue>(key, value);
            }
            else
            {
                _indices[key] = _pairs.Count;
                _pairs.Add(new KeyValuePair<string, JSONValue>(key, value));
            }
        }

        public bool ContainsKey(string key)
        {
            return key != null && _indices.ContainsKey(key);
        }

        private JSONValue Find(string key)
        {
            int index;
            if (key != null && _indices.TryGetValue(key, out index))
            {
                return _pairs[index].Value;
            }
            return null;
        }

        /// <summary>
        /// The object under the key, or null when there is none.
        /// </summary>
        public JSONObject GetObject(string key)
        {
            JSONValue value = Find(key);
            return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
        }

        /// <summary>
        /// The boolean under the key, or false when there is none.
        /// </summary>
        public bool GetBoolean(string key)
        {
            JSONValue value = Find(key);
            return value != null && value.Type == JSONValueType.Boolean && value.Boolean;
        }

        /// <summary>
        /// The number under the key, or NaN when there is none.
        /// </summary>
        public double GetNumber(string key)
        {
            JSONValue value = Find(key);
            return value != null && value.Type == JSONValueType.Number ? value.Number : double.NaN;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
        {
            return _pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Reads a JSON object from the text; null when the text is not a JSON object.
        /// </summary>
        public static JSONObject Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(text))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return null;
                    }
                    return FromElement(document.RootElement).Obj;
                }
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException)
            {
                return null;
            }
        }

        internal static JSONValue FromElement(JsonElement element)
        {
            var obj = new JSONObject();
            foreach (JsonProperty property in element.EnumerateObject())
            {
                obj.Add(property.Name, JSONValue.FromElement(property.Value));
            }
            return obj;
        }

        internal void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONValue> pair in _pairs)
            {
                writer.WritePropertyName(pair.Key);
                pair.Value.Write(writer);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// The object as compact JSON text.
        /// </summary>
        public override string ToString()
        {
            return ((JSONValue)this).ToString();
        }
    }
}
