// Stand-in for FullSerializer: its member attributes, honoured by a serializer that hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    /// <summary>OptIn: only marked members; OptOut: every field and settable property; Default: public ones and marked ones.</summary>
    public enum fsMemberSerialization
    {
        OptIn,
        OptOut,
        Default
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
        public fsMemberSerialization MemberSerialization = fsMemberSerialization.Default;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute
    {
    }

    /// <summary>JSON text of an object and back; a member whose value is of a subtype carries its type name.</summary>
    public static class fsSerializer
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            TypeNameHandling = TypeNameHandling.Auto
        };

        public static string Serialize(object value) => JsonConvert.SerializeObject(value, settings);

        /// <summary>As stored in a member of storageType: a value of a subtype carries its type name.</summary>
        public static string Serialize(object value, Type storageType) => JsonConvert.SerializeObject(value, storageType, settings);

        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        class Resolver : DefaultContractResolver
        {
            const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var mode = type.GetCustomAttribute<fsObjectAttribute>(true)?.MemberSerialization ?? fsMemberSerialization.Default;
                var members = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(Declared).Where(f => !f.IsDefined(typeof(CompilerGeneratedAttribute)) && !f.IsDefined(typeof(NonSerializedAttribute))));
                    members.AddRange(t.GetProperties(Declared).Where(p => p.GetMethod != null && p.SetMethod != null && p.GetIndexParameters().Length == 0));
                }
                return members.Where(m => !m.IsDefined(typeof(fsIgnoreAttribute)) && Wanted(m, mode)).ToList();
            }

            static bool Wanted(MemberInfo member, fsMemberSerialization mode)
            {
                bool marked = member.GetCustomAttributes().Any(a => a is JsonPropertyAttribute || a.GetType().Name == "SerializeField");
                bool isPublic = member is FieldInfo field ? field.IsPublic : ((PropertyInfo)member).GetMethod.IsPublic;
                return mode == fsMemberSerialization.OptOut || marked || (mode == fsMemberSerialization.Default && isPublic);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
