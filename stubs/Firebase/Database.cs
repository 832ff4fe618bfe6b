// Stand-in for Firebase Realtime Database (Firebase.Database), a server that can't be had here: a
// small working replacement that keeps the tree in database.json in the folder FIREBASE_DATA_DIR.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }

        internal static string File
        {
            get { return Path.Combine(UnityEngine.Application.SettingFolder("FIREBASE_DATA_DIR", "firebase"), "database.json"); }
        }
    }

    public sealed class DatabaseReference
    {
        readonly string[] path;
        internal DatabaseReference(string[] path) { this.path = path; }

        public DatabaseReference Child(string pathString) { return new DatabaseReference(path.Append(pathString).ToArray()); }

        // Replaces the node at this path with the JSON's tree.
        public Task SetRawJsonValueAsync(string json)
        {
            string file = FirebaseDatabase.File;
            JsonObject root = System.IO.File.Exists(file) ? JsonNode.Parse(System.IO.File.ReadAllText(file)).AsObject() : new JsonObject();
            JsonObject node = root;
            foreach (string name in path.Take(path.Length - 1))
            {
                if (!(node[name] is JsonObject next)) node[name] = next = new JsonObject();
                node = next;
            }
            node[path[path.Length - 1]] = JsonNode.Parse(json);
            System.IO.File.WriteAllText(file, root.ToJsonString());
            return Task.CompletedTask;
        }

        // Faulted, as a failed read is, when the tree can't be read.
        public Task<DataSnapshot> GetValueAsync()
        {
            string file = FirebaseDatabase.File;
            JsonNode node;
            try { node = System.IO.File.Exists(file) ? JsonNode.Parse(System.IO.File.ReadAllText(file)) : null; }
            catch (System.Text.Json.JsonException e) { return Task.FromException<DataSnapshot>(e); }
            foreach (string name in path) node = (node as JsonObject)?[name];
            return Task.FromResult(new DataSnapshot(node));
        }
    }

    public sealed class DataSnapshot
    {
        readonly JsonNode node;
        internal DataSnapshot(JsonNode node) { this.node = node; }

        // Null where there is nothing; numbers and strings as stored.
        public object Value
        {
            get
            {
                if (node is JsonValue value)
                    return value.TryGetValue(out long number) ? number : value.TryGetValue(out double real) ? real : (object)value.ToString();
                return node;
            }
        }

        public DataSnapshot Child(string path) { return new DataSnapshot((node as JsonObject)?[path]); }
    }
}
