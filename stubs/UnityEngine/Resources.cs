// Stand-in for the Unity engine's Resources: the objects the host registered under a path, else the
// file Resources/<path>.json beside the program. A TextAsset gets the file's text; any other type is
// read with Newtonsoft.Json, and a string where an engine object is expected is the path of another
// resource. Art that no one registered (a Sprite, an AudioClip) is a blank placeholder of its name.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host registers a prefab or asset under a path.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }

        internal static void Clear()
        {
            registered.Clear();
            loaded.Clear();
        }

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object obj))
            {
                if (type != null && typeof(Component).IsAssignableFrom(type) && obj is GameObject go) return go.GetComponent(type);
                return obj;
            }
            string key = path + "|" + type;
            if (loaded.TryGetValue(key, out obj)) return obj;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(file))
            {
                string text = File.ReadAllText(file);
                if (type == typeof(TextAsset)) obj = new TextAsset(text);
                else
                {
                    JObject json = JObject.Parse(text);
                    Type target = type;
                    if (target == null || target == typeof(Object))
                    {
                        string className = (string)json["class"];
                        target = className == null ? null : FindType(className);
                    }
                    obj = target == null ? new TextAsset(text) : (Object)json.ToObject(target, Serializer);
                }
            }
            else if (type == typeof(Sprite)) obj = new Sprite(Path.GetFileName(path));
            else if (type == typeof(AudioClip)) obj = new AudioClip { name = Path.GetFileName(path) };
            if (obj == null) return null;
            obj.name = Path.GetFileName(path);
            loaded[key] = obj;
            return obj;
        }

        public static void UnloadUnusedAssets() { }

        public static void UnloadAsset(Object assetToUnload) { }

        static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            return null;
        }

        static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new ReferenceConverter() } });

        /// <summary>Reads a string as the path of another resource, and an object as the fields of a new one.</summary>
        class ReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String) return Load((string)reader.Value, objectType);
                object obj = Activator.CreateInstance(objectType, true);
                serializer.Populate(reader, obj);
                return obj;
            }
        }
    }
}
