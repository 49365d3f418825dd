// Stand-in for Unity's JsonUtility on Newtonsoft.Json with Unity's field rules (public/[SerializeField] fields, no properties or dictionaries, enums as numbers).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MaxDepth = 64,
        };

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            var t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || obj is string || t.IsArray || SerializedFields.IsList(t))
            {
                return "{}";
            }
            return JsonConvert.SerializeObject(obj, Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            var t = typeof(T);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || SerializedFields.IsList(t) || typeof(Object).IsAssignableFrom(t))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + t.Name + ".'");
            }
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        sealed class UnityFieldResolver : DefaultContractResolver
        {
            static readonly ObjectReferenceConverter s_References = new ObjectReferenceConverter();

            protected override JsonContract CreateContract(Type t)
            {
                var u = Nullable.GetUnderlyingType(t) ?? t;
                if (u.IsPrimitive || u.IsEnum || u == typeof(string) || u.IsArray || SerializedFields.IsList(u))
                {
                    return base.CreateContract(t);
                }
                // everything else is written as its fields, even classes that are collections (Unity ignores that)
                var contract = CreateObjectContract(t);
                if (!t.IsValueType && !t.IsAbstract)
                {
                    contract.DefaultCreator = () => SerializedFields.NewInstance(t);
                    contract.DefaultCreatorNonPublic = false;
                }
                contract.OnSerializingCallbacks.Add((o, context) => (o as ISerializationCallbackReceiver)?.OnBeforeSerialize());
                contract.OnDeserializedCallbacks.Add((o, context) =>
                {
                    SerializedFields.FillDefaults(o, false);
                    (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                });
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(SerializedFields.Of(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                var field = (FieldInfo)member;
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new DefaultingValueProvider(field);
                var ft = field.FieldType;
                var element = ft.IsArray ? ft.GetElementType() : SerializedFields.IsList(ft) ? ft.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    p.Converter = s_References;
                }
                else if (element != null && typeof(Object).IsAssignableFrom(element))
                {
                    p.ItemConverter = s_References;
                }
                return p;
            }
        }

        // Writes what Unity would for a null field ("" / [] / an object with defaults).
        sealed class DefaultingValueProvider : IValueProvider
        {
            readonly FieldInfo m_Field;

            internal DefaultingValueProvider(FieldInfo field)
            {
                m_Field = field;
            }

            public object GetValue(object target)
            {
                return m_Field.GetValue(target) ?? SerializedFields.NewDefault(m_Field.FieldType, 0);
            }

            public void SetValue(object target, object value)
            {
                m_Field.SetValue(target, value);
            }
        }

        sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var o = value as Object;
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(o != null ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var token = Newtonsoft.Json.Linq.JToken.Load(reader);
                var id = token["instanceID"];
                var found = id != null ? Object.FindById((int)id) : null;
                return found != null && objectType.IsInstanceOfType(found) ? found : null;
            }
        }
    }
}
