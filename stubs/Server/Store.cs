// Stand-in for the quality backend, the instance-key server and the project-configuration store:
// the seed data of data/seed.json, the sign-in tokens and the files, uploads included, kept in memory.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace Quality.StandInServer
{
    public sealed record StoredFile(string Name, string ContentType, byte[] Bytes);

    public sealed class Store
    {
        private readonly object _lock = new object();

        public Store(string dataDirectory)
        {
            DataDirectory = dataDirectory;
            Seed = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDirectory, "seed.json"))).AsObject();
            Documents = Seed["documents"].AsArray().Select(d => d.AsObject()).ToList();
            foreach (var document in Documents)
            {
                var form = Form((string)document["form"]);
                foreach (var field in FileFields(form))
                {
                    foreach (var name in Strings(document["values"][(string)field["identification"]]))
                    {
                        var path = Path.Combine(dataDirectory, name);
                        var bytes = File.Exists(path) ? File.ReadAllBytes(path) : Media.Generate(name, $"{document["number"]} {name}");
                        Files[name] = new StoredFile(name, Media.ContentType(name), bytes);
                    }
                }
            }
        }

        public string DataDirectory { get; }

        public JsonObject Seed { get; }

        /// <summary>Every version of every document; a new version is a new entry with the same number.</summary>
        public List<JsonObject> Documents { get; }

        /// <summary>Bearer token to username.</summary>
        public ConcurrentDictionary<string, string> Tokens { get; } = new ConcurrentDictionary<string, string>();

        public ConcurrentDictionary<string, StoredFile> Files { get; } = new ConcurrentDictionary<string, StoredFile>();

        /// <summary>Drafts by id: project, form, the document a new version starts from, values and the fields refused.</summary>
        public ConcurrentDictionary<string, JsonObject> Drafts { get; } = new ConcurrentDictionary<string, JsonObject>();

        public JsonObject User(string username) => Find("users", "username", username, StringComparison.OrdinalIgnoreCase);

        public JsonObject Project(string acronym) => Find("projects", "acronym", acronym);

        public JsonObject Form(string identification) => Find("forms", "identification", identification);

        public JsonObject ProjectForm(JsonObject project, string identification) =>
            Strings(project?["forms"]).Contains(identification) ? Form(identification) : null;

        public static JsonObject Field(JsonObject form, string identification) => ByKey(form?["fields"], "identification", identification);

        public static IEnumerable<JsonObject> FileFields(JsonObject form) =>
            form["fields"].AsArray().Select(f => f.AsObject()).Where(f => (string)f["type"] == "document_file_list");

        public string AddFile(string name, string contentType, byte[] bytes)
        {
            var id = Guid.NewGuid().ToString("N") + Path.GetExtension(name);
            Files[id] = new StoredFile(name, contentType, bytes);
            return id;
        }

        /// <summary>The latest version of each document of a project's form, newest first.</summary>
        public List<JsonObject> LatestDocuments(string acronym, string form)
        {
            lock (_lock)
            {
                return Documents.Where(d => (string)d["project"] == acronym && (string)d["form"] == form)
                    .GroupBy(d => (string)d["number"])
                    .Select(g => g.OrderByDescending(d => (int)d["version"]).First())
                    .OrderByDescending(d => (string)d["last_modified"], StringComparer.Ordinal)
                    .ThenByDescending(d => int.TryParse((string)d["id"], out var id) ? id : 0)
                    .ToList();
            }
        }

        /// <summary>Stores a finalized draft: the next id, and for a new document the next number of its form.</summary>
        public JsonObject AddDocument(JsonObject draft)
        {
            lock (_lock)
            {
                var form = Form((string)draft["form"]);
                var numbering = form["numbering"];
                var values = draft["values"].DeepClone().AsObject();
                var sameForm = Documents.Where(d => (string)d["project"] == (string)draft["project"] && (string)d["form"] == (string)form["identification"]).ToList();
                var number = (string)Document((string)draft["base"])?["number"];
                if (number == null)
                {
                    var prefix = (string)numbering["prefix"];
                    var last = sameForm.Select(d => (string)d["number"]).Where(n => n.StartsWith(prefix))
                        .Select(n => int.TryParse(n.Substring(prefix.Length), out var i) ? i : 0).DefaultIfEmpty(0).Max();
                    number = prefix + (last + 1).ToString().PadLeft((int)numbering["digits"], '0');
                    values[(string)numbering["field"]] = number;
                }

                var document = new JsonObject
                {
                    ["id"] = (Documents.Select(d => int.TryParse((string)d["id"], out var i) ? i : 0).DefaultIfEmpty(0).Max() + 1).ToString(),
                    ["project"] = (string)draft["project"],
                    ["form"] = (string)form["identification"],
                    ["number"] = number,
                    ["version"] = sameForm.Where(d => (string)d["number"] == number).Select(d => (int)d["version"]).DefaultIfEmpty(0).Max() + 1,
                    ["last_modified"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    ["values"] = values
                };
                Documents.Add(document);
                return document;
            }
        }

        public JsonObject Document(string id)
        {
            lock (_lock)
            {
                return id == null ? null : Documents.FirstOrDefault(d => (string)d["id"] == id);
            }
        }

        public static List<string> Strings(JsonNode node) => node switch
        {
            null => new List<string>(),
            JsonArray array => array.Where(n => n != null).Select(n => n is JsonValue ? n.ToString() : n.ToJsonString()).ToList(),
            _ => new List<string> { node.ToString() }
        };

        public static JsonObject ByKey(JsonNode list, string key, string value, StringComparison comparison = StringComparison.Ordinal) =>
            list?.AsArray().Select(n => n.AsObject()).FirstOrDefault(n => string.Equals((string)n[key], value, comparison));

        private JsonObject Find(string list, string key, string value, StringComparison comparison = StringComparison.Ordinal) =>
            ByKey(Seed[list], key, value, comparison);
    }
}
