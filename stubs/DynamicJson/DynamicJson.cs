// Stand-in for Codeplex.Data.DynamicJson (the DynamicJson library): Parse gives a dynamic view of a JSON
// text (objects and arrays stay dynamic, numbers come back as double, strings and booleans as themselves),
// IsDefined asks whether an object has a member, Serialize writes an object as JSON. Work done by Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Codeplex.Data
{
    public class DynamicJson : DynamicObject, IEnumerable
    {
        private readonly JToken token;

        private DynamicJson(JToken token)
        {
            this.token = token;
        }

        public static dynamic Parse(string json)
        {
            return Wrap(JToken.Parse(json));
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public bool IsDefined(string name)
        {
            var obj = token as JObject;
            return obj != null && obj.Property(name) != null;
        }

        public bool IsDefined(int index)
        {
            var array = token as JArray;
            return array != null && index >= 0 && index < array.Count;
        }

        private static object Wrap(JToken value)
        {
            if (value == null) return null;
            switch (value.Type)
            {
                case JTokenType.Object:
                case JTokenType.Array:
                    return new DynamicJson(value);
                case JTokenType.Integer:
                case JTokenType.Float:
                    return value.Value<double>();
                case JTokenType.Boolean:
                    return value.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return value.Value<string>();
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var obj = token as JObject;
            var property = obj?.Property(binder.Name);
            result = property == null ? null : Wrap(property.Value);
            return property != null;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            var key = indexes[0];
            if (token is JArray array && key is int index)
            {
                result = Wrap(array[index]);
                return true;
            }
            result = token is JObject obj && key is string name ? Wrap(obj[name]) : null;
            return result != null;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            var obj = token as JObject;
            return obj == null ? Enumerable.Empty<string>() : obj.Properties().Select(p => p.Name);
        }

        public IEnumerator GetEnumerator()
        {
            var items = token is JObject obj ? obj.Properties().Select(p => p.Value) : token.Children();
            return items.Select(Wrap).GetEnumerator();
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
