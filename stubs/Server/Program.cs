// Stand-in for the quality backend, the instance-key server and the project-configuration store
// (the sign-in provider is in Oidc.cs): one ASP.NET Core program that answers the app's requests from the data in data/ and what is uploaded.
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Quality.StandInServer
{
    public static partial class StandInServer
    {
        public const string Api = "/services/api";
        private const int DefaultPageSize = 10;
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static readonly string[] ListTypes = { "code_list", "member_list", "company_list", "distribution_list_list" };
        private static readonly string[] InternalFieldKeys = { "names", "codes", "depends_on", "dependencies", "send_roles" };

        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Builds and starts the stand-in in this process, e.g. on http://127.0.0.1:5081 from a test.</summary>
        public static async Task<WebApplication> StartAsync(string url, string dataDirectory = null)
        {
            var app = Build(new[] { "--urls", url }, dataDirectory);
            await app.StartAsync();
            return app;
        }

        public static WebApplication Build(string[] args, string dataDirectory = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var store = new Store(dataDirectory ?? Path.Combine(AppContext.BaseDirectory, "data"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            MapInstances(app, store);
            MapConfigurations(app, store);
            MapAuth(app, store);
            var oidc = new Oidc(store);
            oidc.Map(app);
            var api = app.MapGroup(Api).AddEndpointFilter(async (context, next) =>
            {
                var header = (string)context.HttpContext.Request.Headers.Authorization ?? "";
                var token = header.StartsWith("Bearer ") ? header.Substring(7) : null;
                var user = token == null ? null : store.Tokens.TryGetValue(token, out var u) ? u : await oidc.UserAsync(context.HttpContext.Request, token);
                if (user == null)
                {
                    return Error(401, "Not signed in or the token is not valid");
                }

                context.HttpContext.Items["user"] = user;
                return await next(context);
            });
            MapProjects(api, store);
            MapForms(api, store);
            MapDocuments(api, store);
            MapScripts(api);
            return app;
        }

        private static void MapInstances(WebApplication app, Store store)
        {
            app.MapGet("/instances/{**rest}", (HttpContext c, string rest) =>
            {
                var auth = (string)c.Request.Headers.Authorization;
                var account = store.Seed["instance_server"];
                if (auth != null && auth != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{account["username"]}:{account["password"]}")))
                {
                    return Error(401, "Invalid credentials");
                }

                var segment = (rest ?? "").TrimEnd('/').Split('/').Last();
                var appName = segment.StartsWith("getkeysfor") ? segment.Substring("getkeysfor".Length).ToLowerInvariant() : null;
                var instances = store.Seed["instances"].AsArray().Where(i => Store.Strings(i["apps"]).Contains(appName)).Select(i => (JsonNode)new JsonObject
                {
                    ["nice_name"] = (string)i["nice_name"],
                    ["apiendpoint"] = Host(c.Request) + Api,
                    ["apikey"] = (string)i["apikey"],
                    ["instance"] = (string)i["instance"]
                }).ToArray();
                return instances.Length == 0 ? Error(404, $"No application keys for '{segment}'") : Json(new JsonObject { ["instances"] = new JsonArray(instances) });
            });
        }

        private static void MapConfigurations(WebApplication app, Store store)
        {
            var settings = store.Seed["configuration_store"];
            bool Allowed(HttpRequest r) => r.Headers.Authorization == (string)settings["authorization"] && r.Headers["X-TP-APPLICATION-CODE"] == (string)settings["application_code"];
            var configurations = store.Seed["configurations"].AsArray().Select(n => n.AsObject()).ToList();

            app.MapGet("/configurations/documents", (HttpContext c) =>
            {
                if (!Allowed(c.Request))
                {
                    return Error(401, "Invalid credentials");
                }

                var matches = configurations.Where(cfg => Expressions(c.Request).All(e => e.Values.Any(v => Store.Strings(cfg[e.Field]).Contains(v))));
                return Page(c, "documents", matches.Select(cfg => new JsonObject
                {
                    ["href"] = $"{Host(c.Request)}/configurations/documents/{configurations.IndexOf(cfg)}",
                    ["fields"] = new JsonArray(new JsonObject
                    {
                        ["definition"] = new JsonObject { ["title"] = "configjson" },
                        ["value"] = new JsonArray(new JsonObject { ["document_file"] = FileRef($"{Host(c.Request)}/configurations/files/{cfg["file"]}", (string)cfg["file"]) })
                    })
                }));
            });
            app.MapGet("/configurations/files/{name}", (HttpContext c, string name) =>
                !Allowed(c.Request) ? Error(401, "Invalid credentials")
                : configurations.Any(cfg => (string)cfg["file"] == name) ? Results.File(Path.Combine(store.DataDirectory, name), "application/json")
                : Error(404, "No such configuration file"));
        }

        private static void MapAuth(WebApplication app, Store store)
        {
            app.MapPost(Api + "/auth", async (HttpContext c) =>
            {
                var body = await ReadJson(c.Request);

                var user = store.User((string)body?["username"]);
                var secret = (string)body?["rsa"] == "1" ? (string)user?["rsa_code"] : (string)user?["password"];
                if (secret == null || secret != (string)body["password"])
                {
                    return Error(401, "Wrong username or password");
                }

                var token = Guid.NewGuid().ToString("N");
                store.Tokens[token] = ((string)user["username"]).ToLowerInvariant();
                return Json(new JsonObject { ["token"] = token });
            });
            app.MapDelete(Api + "/auth/{token}", (string token) =>
                store.Tokens.TryRemove(token, out _) ? Results.NoContent() : Error(404, "Unknown token"));
        }

        private static void MapProjects(RouteGroupBuilder api, Store store)
        {
            api.MapGet("/", (HttpRequest r) => Json(new JsonObject
            {
                ["links"] = new JsonArray(Link("project", B(r) + "/projects"), Link("session", B(r) + "/session"), Link("clipboard_files", B(r) + "/clipboard_files"))
            }));
            api.MapGet("/session", (HttpContext c) =>
            {
                var user = store.User((string)c.Items["user"]);
                return Json(new JsonObject
                {
                    ["session"] = new JsonObject { ["member"] = Ref(MemberHref(c.Request, user), "member", FormattedName(user)) },
                    ["links"] = new JsonArray(Link("self", B(c.Request) + "/session"))
                });
            });
            api.MapGet("/members/{username}", (HttpRequest r, string username) =>
            {
                var user = store.User(username);
                return user == null ? Error(404, "No such member") : Json(new JsonObject
                {
                    ["member"] = Member(user),
                    ["links"] = new JsonArray(Link("self", MemberHref(r, user)))
                });
            });
            api.MapGet("/projects", (HttpContext c) => Page(c, "projects", store.Seed["projects"].AsArray().Select(p =>
            {
                var item = ProjectProperties(p.AsObject());
                item["links"] = new JsonArray(Link("self", ProjectHref(c.Request, p)));
                return item;
            })));
            api.MapGet("/projects/{a}", (HttpContext c, string a) =>
            {
                var r = c.Request;
                var project = store.Project(a);
                var href = ProjectHref(r, project);
                return project == null ? Error(404, "No such project")
                    : !Store.Strings(project["members"]).Contains((string)c.Items["user"]) ? Error(403, $"You are not a member of project {a}") : Json(new JsonObject
                {
                    ["project"] = ProjectProperties(project),
                    ["links"] = new JsonArray(Link("self", href), Link("document_form_definitions", href + "/document_form_definitions"),
                        Link("members", href + "/members"), Link("roles", href + "/roles"), Link("distribution_lists", href + "/distribution_lists"))
                });
            });
            api.MapGet("/projects/{a}/members", (HttpContext c, string a) => ProjectList(c, store, a, "members", (p, href) =>
                Store.Strings(p["members"]).Select(store.User).Select(u =>
                {
                    var item = Member(u);
                    item["links"] = new JsonArray(Link("self", MemberHref(c.Request, u)), Link("roles", $"{href}/members/{item["username"]}/roles"));
                    return item;
                })));
            api.MapGet("/projects/{a}/members/{username}/roles", (HttpContext c, string a, string username) => ProjectList(c, store, a, "roles", (p, href) =>
                p["roles"].AsArray().Where(role => Store.Strings(role["members"]).Contains(username.ToLowerInvariant())).Select(Role)));
            api.MapGet("/projects/{a}/roles", (HttpContext c, string a) => ProjectList(c, store, a, "roles", (p, href) => p["roles"].AsArray().Select(Role)));
            api.MapGet("/projects/{a}/distribution_lists", (HttpContext c, string a) => ProjectList(c, store, a, "distribution_lists", (p, href) =>
                p["distribution_lists"].AsArray().Select(d => new JsonObject
                {
                    ["names_translated"] = Names(d.AsObject()),
                    ["links"] = new JsonArray(Link("self", $"{href}/distribution_lists/{d["id"]}"))
                })));
        }

        private static void MapForms(RouteGroupBuilder api, Store store)
        {
            const string form = "/projects/{a}/document_form_definitions/{f}";
            api.MapGet("/projects/{a}/document_form_definitions", (HttpContext c, string a) => ProjectList(c, store, a, "document_form_definitions", (p, href) =>
                Store.Strings(p["forms"]).Select(store.Form).Select(f =>
                {
                    var item = FormProperties(f);
                    item["links"] = new JsonArray(Link("self", $"{href}/document_form_definitions/{f["identification"]}"));
                    return item;
                })));
            api.MapGet(form, (HttpRequest r, string a, string f) =>
            {
                var definition = store.ProjectForm(store.Project(a), f);
                var href = FormHref(r, a, f);
                return definition == null ? Error(404, "No such document form definition") : Json(new JsonObject
                {
                    ["document_form_definition"] = FormProperties(definition),
                    ["links"] = new JsonArray(Link("self", href), Link("field_definitions", href + "/field_definitions"), Link("filters", href + "/filters"),
                        Link("draft_documents", href + "/draft_documents", "POST"))
                });
            });
            api.MapGet(form + "/field_definitions", (HttpContext c, string a, string f) => FormList(c, store, a, f, "field_definitions", definition =>
                definition["fields"].AsArray().Select(field => FieldDefinition(c.Request, a, definition, field.AsObject()))));
            api.MapGet(form + "/field_definitions/{id}", (HttpRequest r, string a, string f, string id) =>
            {
                var field = Store.Field(store.ProjectForm(store.Project(a), f), id);
                if (field == null)
                {
                    return Error(404, "No such field definition");
                }

                var definition = FieldDefinition(r, a, store.Form(f), field);
                var links = definition["links"].DeepClone();
                definition.Remove("links");
                return Json(new JsonObject { ["document_field_definition"] = definition, ["links"] = links });
            });
            api.MapGet(form + "/field_definitions/{id}/codes", (HttpContext c, string a, string f, string id) => FieldList(c, store, a, f, id, "codes", (p, field) =>
                field["codes"]?.AsArray().Select(code => new JsonObject
                {
                    ["identification"] = (string)code["id"],
                    ["comment"] = "",
                    ["descriptions_translated"] = Names(code.AsObject())
                })));
            api.MapGet(form + "/field_definitions/{id}/compose_choices", (HttpContext c, string a, string f, string id) => FieldList(c, store, a, f, id, "compose_choices", (p, field) =>
                (string)field["type"] == "member_list"
                    ? Store.Strings(p["members"]).Select(store.User).Select(u => new JsonObject { ["value"] = Ref(MemberHref(c.Request, u), "member", FormattedName(u)), ["formatted"] = FormattedName(u) })
                    : field["codes"]?.AsArray().Where(code => (bool?)code["restricted"] != true).Select(code => new JsonObject { ["value"] = (string)code["id"], ["formatted"] = (string)code["en_US"] })));
            api.MapGet(form + "/field_definitions/{id}/choices_dependencies", (HttpContext c, string a, string f, string id) => FieldList(c, store, a, f, id, "choices_dependencies", (p, field) =>
                (field["dependencies"]?.AsObject() ?? new JsonObject()).Select(d => new JsonObject
                {
                    ["dependent_on_upward_choice"] = new JsonObject { ["value"] = d.Key },
                    ["choices"] = new JsonArray(Store.Strings(d.Value).Select(v => (JsonNode)new JsonObject { ["value"] = v }).ToArray())
                })));
            api.MapGet(form + "/field_definitions/{id}/roles_allowed_to_send", (HttpContext c, string a, string f, string id) =>
            {
                var field = Store.Field(store.ProjectForm(store.Project(a), f), id);
                return field?["send_roles"] == null ? Error(404, "No roles_allowed_to_send for this field")
                    : Page(c, "roles", Store.Strings(field["send_roles"]).Select(role => new JsonObject { ["identification"] = role }));
            });
            api.MapGet(form + "/filters", (HttpContext c, string a, string f) => FormList(c, store, a, f, "filters", definition =>
                definition["filters"].AsArray()
                    .Where(filter => string.IsNullOrEmpty(c.Request.Query["query_identification"]) || (string)filter["identification"] == c.Request.Query["query_identification"])
                    .Select(filter => Filter(c.Request, a, f, filter.AsObject()))));
        }

        private static void MapDocuments(RouteGroupBuilder api, Store store)
        {
            api.MapGet("/projects/{a}/document_form_definitions/{f}/filters/{id}/documents", (HttpContext c, string a, string f, string id) =>
            {
                var definition = store.ProjectForm(store.Project(a), f);
                if (Store.ByKey(definition?["filters"], "identification", id) == null)
                {
                    return Error(404, "No such filter");
                }

                var documents = store.LatestDocuments(a, f).AsEnumerable();
                foreach (var expression in Expressions(c.Request))
                {
                    var field = Store.Field(definition, expression.Field);
                    if (field == null)
                    {
                        return Error(400, $"Unknown field '{expression.Field}' in query_document_field_expr");
                    }

                    documents = documents.Where(d => FieldStrings(c.Request, field, d["values"][expression.Field]).Intersect(expression.Values).Any());
                }

                var embedded = c.Request.Query["embedded"] == "1";
                var visible = ((string)c.Request.Query["fields_visible"])?.Split(',');
                return Page(c, "documents", documents.Select(d =>
                {
                    var item = embedded ? DocumentBody(c.Request, store, d, visible) : new JsonObject();
                    item["href"] = DocumentHref(c.Request, d);
                    return item;
                }));
            });

            api.MapGet("/documents/{id}", (HttpRequest r, string id) =>
            {
                var document = store.Document(id);
                return document == null ? Error(404, "No such document") : Json(DocumentJson(r, store, document));
            });
            api.MapPost("/projects/{a}/document_form_definitions/{f}/draft_documents", (HttpRequest r, string a, string f) =>
            {
                var definition = store.ProjectForm(store.Project(a), f);
                if (definition == null)
                {
                    return Error(404, "No such document form definition");
                }

                var values = new JsonObject();
                foreach (var field in definition["fields"].AsArray().Where(field => field["compose_default"] != null))
                {
                    values[(string)field["identification"]] = field["compose_default"].DeepClone();
                }

                return NewDraft(r, store, a, f, null, values);
            });
            api.MapPost("/documents/{id}/new_version", (HttpRequest r, string id) =>
            {
                var document = store.Document(id);
                return document == null ? Error(404, "No such document")
                    : NewDraft(r, store, (string)document["project"], (string)document["form"], id, document["values"].DeepClone().AsObject());
            });
            api.MapPut("/drafts/{id}", async (HttpContext c, string id) =>
            {
                if (!store.Drafts.TryGetValue(id, out var draft))
                {
                    return Error(404, "No such draft");
                }

                var body = await ReadJson(c.Request);
                var fields = body?["draft_document"]?["fields"] as JsonArray;
                if (fields == null)
                {
                    return Error(400, "The body holds no draft_document.fields");
                }

                var form = store.Form((string)draft["form"]);
                var project = store.Project((string)draft["project"]);
                var invalid = draft["invalid"].AsArray();
                foreach (var sent in fields)
                {
                    var field = form["fields"].AsArray().Select(n => n.AsObject()).FirstOrDefault(n =>
                        FieldHref(c.Request, (string)draft["project"], form, n) == (string)sent?["definition"]?["href"])
                        ?? Store.Field(form, (string)sent?["definition"]?["title"]);
                    if (field == null)
                    {
                        return Error(400, $"Unknown field definition '{sent?["definition"]?["href"]}'");
                    }

                    var identification = (string)field["identification"];
                    invalid.Where(n => (string)n == identification).ToList().ForEach(n => invalid.Remove(n));
                    if (ToStored(c.Request, store, project, field, sent["value"], out var stored))
                    {
                        draft["values"][identification] = stored;
                    }
                    else
                    {
                        invalid.Add(identification);
                    }
                }

                draft["last_saved"] = DateTime.UtcNow.ToString("o");
                return Json(DraftJson(c.Request, store, draft));
            });
            api.MapPost("/drafts/{id}/finalize", (HttpRequest r, string id) =>
            {
                if (!store.Drafts.TryGetValue(id, out var draft))
                {
                    return Error(404, "No such draft");
                }

                var form = store.Form((string)draft["form"]);
                var missing = form["fields"].AsArray().Where(f => (bool?)f["compose_required"] == true && Store.Strings(draft["values"][(string)f["identification"]]).Count == 0
                    && (string)f["identification"] != (string)form["numbering"]["field"]).Select(f => (string)f["name"]).ToList();
                if (draft["invalid"].AsArray().Count > 0 || missing.Count > 0)
                {
                    return Error(400, missing.Count > 0 ? $"Required fields are empty: {string.Join(", ", missing)}" : "The draft holds invalid values");
                }

                store.Drafts.TryRemove(id, out _);
                var document = store.AddDocument(draft);
                return Json(DocumentJson(r, store, document), 201);
            });

            api.MapGet("/files/{id}", (string id) => SendFile(store, id));
            api.MapGet("/clipboard_files/{id}", (string id) => SendFile(store, id));
            api.MapPost("/clipboard_files", async (HttpContext c) =>
            {
                var file = c.Request.HasFormContentType ? (await c.Request.ReadFormAsync()).Files.FirstOrDefault() : null;
                if (file == null)
                {
                    return Error(400, "No file in the upload");
                }

                using var bytes = new MemoryStream();
                await file.CopyToAsync(bytes);
                var id = store.AddFile(file.FileName, file.ContentType ?? Media.ContentType(file.FileName), bytes.ToArray());
                var location = $"{B(c.Request)}/clipboard_files/{id}";
                c.Response.Headers.Location = location;
                return Json(new JsonObject { ["clipboard_file"] = new JsonObject { ["name"] = id, ["href"] = location }, ["location"] = location }, 201);
            });
        }

        private static JsonObject DocumentJson(HttpRequest r, Store store, JsonObject document) => new JsonObject
        {
            ["document"] = DocumentBody(r, store, document, null),
            ["links"] = new JsonArray(Link("self", DocumentHref(r, document)),
                Link("form_definition", FormHref(r, (string)document["project"], (string)document["form"])),
                Link("new_version", DocumentHref(r, document) + "/new_version", "POST"))
        };

        private static JsonObject DocumentBody(HttpRequest r, Store store, JsonObject document, string[] visible)
        {
            var form = store.Form((string)document["form"]);
            var values = document["values"].AsObject();
            return new JsonObject
            {
                ["number"] = (string)document["number"],
                ["title"] = values[(string)form["title_field"] ?? ""]?.ToString(),
                ["version"] = (int)document["version"],
                ["last_modified"] = (string)document["last_modified"],
                ["fields"] = new JsonArray(form["fields"].AsArray().Select(f => f.AsObject())
                    .Where(f => values[(string)f["identification"]] != null && (visible == null || visible.Contains((string)f["identification"])))
                    .Select(f => (JsonNode)new JsonObject
                    {
                        ["definition"] = Ref(FieldHref(r, (string)document["project"], form, f), "document_field_definition", (string)f["identification"]),
                        ["value"] = FieldValue(r, store, f, values[(string)f["identification"]])
                    }).ToArray())
            };
        }

        private static IResult NewDraft(HttpRequest r, Store store, string a, string f, string baseDocument, JsonObject values)
        {
            var id = Guid.NewGuid().ToString("N");
            var draft = store.Drafts[id] = new JsonObject
            {
                ["id"] = id, ["project"] = a, ["form"] = f, ["base"] = baseDocument, ["values"] = values,
                ["invalid"] = new JsonArray(), ["last_saved"] = DateTime.UtcNow.ToString("o")
            };
            return Json(DraftJson(r, store, draft), 201);
        }

        private static JsonObject DraftJson(HttpRequest r, Store store, JsonObject draft)
        {
            var form = store.Form((string)draft["form"]);
            var invalid = Store.Strings(draft["invalid"]);
            var href = $"{B(r)}/drafts/{draft["id"]}";
            return new JsonObject
            {
                ["draft_document"] = new JsonObject
                {
                    ["form_definition"] = Ref(FormHref(r, (string)draft["project"], (string)draft["form"]), "document_form_definition", (string)form["name"]),
                    ["fields"] = new JsonArray(form["fields"].AsArray().Select(f => f.AsObject()).Select(f => (JsonNode)new JsonObject
                    {
                        ["definition"] = Ref(FieldHref(r, (string)draft["project"], form, f), "document_field_definition", (string)f["identification"]),
                        ["invalid"] = invalid.Contains((string)f["identification"]),
                        ["value"] = FieldValue(r, store, f, draft["values"][(string)f["identification"]])
                    }).ToArray()),
                    ["invalid"] = invalid.Count > 0,
                    ["last_saved"] = (string)draft["last_saved"]
                },
                ["links"] = new JsonArray(Link("self", href), Link("finalize", href + "/finalize", "POST"))
            };
        }

        /// <summary>Turns a value as the client sends it into the stored form; false when the server refuses it.</summary>
        private static bool ToStored(HttpRequest r, Store store, JsonObject project, JsonObject field, JsonNode value, out JsonNode stored)
        {
            stored = value?.DeepClone();
            var items = value is JsonArray array ? array.ToList() : new List<JsonNode> { value };
            var text = value is JsonValue ? value.ToString() : null;
            switch (value == null ? null : (string)field["type"])
            {
                case null:
                    return true;
                case "code_list":
                    stored = new JsonArray(items.Select(i => (JsonNode)i?.ToString()).ToArray());
                    return items.All(i => field["codes"].AsArray().Any(code => (string)code["id"] == i?.ToString() && (bool?)code["restricted"] != true));
                case "member_list":
                    var users = items.Select(i => Store.Strings(project["members"]).FirstOrDefault(u => $"{B(r)}/members/{u}" == (string)(i as JsonObject)?["href"])).ToList();
                    stored = new JsonArray(users.Select(u => (JsonNode)u).ToArray());
                    return users.All(u => u != null);
                case "document_file_list":
                    var ids = items.Select(i => (string)(i as JsonObject)?["clipboard_file"]?["name"] ?? ((string)(i as JsonObject)?["document_file"]?["href"])?.Split('/').Last()).ToList();
                    stored = new JsonArray(ids.Select(i => (JsonNode)i).ToArray());
                    return ids.All(i => i != null && store.Files.ContainsKey(i));
                case "integer":
                    return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
                case "float":
                    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                case "date":
                    return DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
                case "time":
                    return DateTime.TryParseExact(text, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
                default:
                    return text != null;
            }
        }

        private static JsonNode FieldValue(HttpRequest r, Store store, JsonObject field, JsonNode value) => value == null ? null : (string)field["type"] switch
        {
            "document_file_list" => new JsonArray(Store.Strings(value).Select(name => (JsonNode)new JsonObject
            {
                ["document_file"] = FileRef($"{B(r)}/files/{name}", name)
            }).ToArray()),
            "code_list" => new JsonArray(Store.Strings(value).Select(code => (JsonNode)code).ToArray()),
            "member_list" => new JsonArray(Store.Strings(value).Select(store.User).Select(u => (JsonNode)Ref(MemberHref(r, u), "member", FormattedName(u))).ToArray()),
            _ => value?.DeepClone()
        };

        private static IEnumerable<string> FieldStrings(HttpRequest r, JsonObject field, JsonNode value)
        {
            var strings = Store.Strings(value);
            return (string)field["type"] == "member_list" ? strings.Concat(strings.Select(u => $"{B(r)}/members/{u}")) : strings;
        }

        private static JsonObject FieldDefinition(HttpRequest r, string a, JsonObject form, JsonObject field)
        {
            var href = FieldHref(r, a, form, field);
            var item = new JsonObject();
            foreach (var property in field.Where(p => !InternalFieldKeys.Contains(p.Key)))
            {
                item[property.Key] = property.Value?.DeepClone();
            }

            item["names_translated"] = Names(field);
            item["index"] = form["fields"].AsArray().IndexOf(field);
            var links = new JsonArray(Link("self", href));
            if (ListTypes.Contains((string)field["type"]))
            {
                var upward = Store.Field(form, (string)field["depends_on"]);
                item["choices_depend_on_upwards"] = upward == null ? null : Ref(FieldHref(r, a, form, upward), "document_field_definition", (string)upward["name"]);
                if ((string)field["type"] == "code_list")
                {
                    links.Add(Link("codes", href + "/codes"));
                }

                links.Add(Link("compose_choices", href + "/compose_choices"));
                links.Add(Link("choices_dependencies", href + "/choices_dependencies"));
            }

            if (field["send_roles"] != null)
            {
                links.Add(Link("roles_allowed_to_send", href + "/roles_allowed_to_send"));
            }

            item["links"] = links;
            return item;
        }

        private static JsonObject Filter(HttpRequest r, string a, string f, JsonObject filter)
        {
            var href = $"{FormHref(r, a, f)}/filters/{filter["identification"]}";
            return new JsonObject
            {
                ["name"] = (string)filter["name"],
                ["identification"] = (string)filter["identification"],
                ["links"] = new JsonArray(Link("self", href), Link("documents", href + "/documents"))
            };
        }

        private static IResult ProjectList(HttpContext c, Store store, string a, string name, Func<JsonObject, string, IEnumerable<JsonNode>> items)
        {
            var project = store.Project(a);
            return project == null ? Error(404, "No such project") : Page(c, name, items(project, ProjectHref(c.Request, project)));
        }

        private static IResult FormList(HttpContext c, Store store, string a, string f, string name, Func<JsonObject, IEnumerable<JsonNode>> items)
        {
            var form = store.ProjectForm(store.Project(a), f);
            return form == null ? Error(404, "No such document form definition") : Page(c, name, items(form));
        }

        private static IResult FieldList(HttpContext c, Store store, string a, string f, string id, string name, Func<JsonObject, JsonObject, IEnumerable<JsonNode>> items)
        {
            var project = store.Project(a);
            var field = Store.Field(store.ProjectForm(project, f), id);
            var list = field == null || !ListTypes.Contains((string)field["type"]) ? null : items(project, field);
            return list == null ? Error(404, $"No {name} for this field") : Page(c, name, list);
        }

        private static IResult Page(HttpContext c, string name, IEnumerable<JsonNode> items)
        {
            var all = items.ToList();
            var offset = int.TryParse(c.Request.Query["page_offset"], out var o) ? Math.Max(o, 0) : 0;
            var size = int.TryParse(c.Request.Query["page_size"], out var s) && s > 0 ? s : DefaultPageSize;
            var last = offset + size >= all.Count;
            var links = new JsonArray(Link("self", PageUrl(c.Request, offset, size)));
            if (!last)
            {
                links.Add(Link("next", PageUrl(c.Request, offset + size, size)));
            }

            return Json(new JsonObject
            {
                [name] = new JsonArray(all.Skip(offset).Take(size).ToArray()),
                ["meta"] = new JsonObject { ["last_page"] = last ? 1 : 0, ["page_size"] = size, ["page_offset"] = offset, ["total"] = all.Count, ["description"] = name },
                ["links"] = links
            });
        }

        private static string PageUrl(HttpRequest r, int offset, int size)
        {
            var query = r.Query.Where(p => p.Key != "page_offset" && p.Key != "page_size")
                .SelectMany(p => p.Value.Select(v => new KeyValuePair<string, string>(p.Key, v)))
                .Append(new KeyValuePair<string, string>("page_offset", offset.ToString()))
                .Append(new KeyValuePair<string, string>("page_size", size.ToString()));
            return $"{Host(r)}{r.PathBase}{r.Path}{QueryString.Create(query)}";
        }

        /// <summary>Each query_document_field_expr "field:v1,v2" must hold (AND); any of its values may match (OR).</summary>
        private static IEnumerable<(string Field, string[] Values)> Expressions(HttpRequest r) =>
            r.Query["query_document_field_expr"].Where(e => e != null && e.Contains(':'))
                .Select(e => (e.Substring(0, e.IndexOf(':')), e.Substring(e.IndexOf(':') + 1).Split(',')));

        private static async Task<JsonNode> ReadJson(HttpRequest r)
        {
            try
            {
                return await JsonNode.ParseAsync(r.Body);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static IResult SendFile(Store store, string id) =>
            store.Files.TryGetValue(id, out var file) ? Results.Bytes(file.Bytes, file.ContentType) : Error(404, "No such file");

        private static JsonObject ProjectProperties(JsonObject p) => new JsonObject
        {
            ["name"] = (string)p["name"],
            ["names_translated"] = Names(p),
            ["identification"] = (string)p["identification"],
            ["acronym"] = (string)p["acronym"],
            ["urn"] = (string)p["urn"]
        };

        private static JsonObject FormProperties(JsonObject f) => new JsonObject
        {
            ["name"] = (string)f["name"],
            ["names_translated"] = Names(f),
            ["identification"] = (string)f["identification"],
            ["allowed_to_forward"] = (bool)f["allowed_to_forward"],
            ["allowed_to_send"] = (bool)f["allowed_to_send"],
            ["allowed_to_sendas"] = (bool)f["allowed_to_sendas"],
            ["allowed_to_sendnew"] = (bool)f["allowed_to_sendnew"]
        };

        private static JsonObject Member(JsonObject user) => new JsonObject
        {
            ["username"] = ((string)user["username"]).ToLowerInvariant(),
            ["firstname"] = (string)user["firstname"],
            ["lastname"] = (string)user["lastname"],
            ["name_formatted"] = FormattedName(user)
        };

        private static JsonNode Role(JsonNode role) => new JsonObject
        {
            ["identification"] = (string)role["identification"],
            ["role_all_internal_members"] = (bool)role["role_all_internal_members"]
        };

        /// <summary>names_translated from a "names" object, or from the language keys (de_DE, en_US) of a code.</summary>
        private static JsonArray Names(JsonObject o)
        {
            var names = o["names"]?.AsObject() ?? o;
            var list = names.Where(n => n.Key.Length == 5 && n.Key[2] == '_').Select(n => (JsonNode)new JsonObject { ["language"] = n.Key, ["text"] = (string)n.Value }).ToArray();
            return list.Length > 0 ? new JsonArray(list) : new JsonArray(new JsonObject { ["language"] = "en_US", ["text"] = (string)o["name"] });
        }

        private static string FormattedName(JsonObject user) => $"{user["lastname"]}, {user["firstname"]}";

        private static string Host(HttpRequest r) => $"{r.Scheme}://{r.Host}";

        private static string B(HttpRequest r) => Host(r) + Api;

        private static string ProjectHref(HttpRequest r, JsonNode project) => $"{B(r)}/projects/{project?["acronym"]}";

        private static string FormHref(HttpRequest r, string a, string f) => $"{B(r)}/projects/{a}/document_form_definitions/{f}";

        private static string FieldHref(HttpRequest r, string a, JsonObject form, JsonObject field) => $"{FormHref(r, a, (string)form["identification"])}/field_definitions/{field["identification"]}";

        private static string MemberHref(HttpRequest r, JsonObject user) => $"{B(r)}/members/{((string)user["username"]).ToLowerInvariant()}";

        private static string DocumentHref(HttpRequest r, JsonObject document) => $"{B(r)}/documents/{document["id"]}";

        private static JsonObject Link(string rel, string href, string method = "GET") => new JsonObject { ["rel"] = rel, ["href"] = href, ["method"] = method };

        private static JsonObject Ref(string href, string rel, string title) => new JsonObject { ["href"] = href, ["rel"] = rel, ["title"] = title };

        private static JsonObject FileRef(string href, string name) => new JsonObject { ["href"] = href, ["name"] = name, ["mime_type"] = Media.ContentType(name) };

        private static IResult Json(JsonNode node, int status = 200) => Results.Content(node.ToJsonString(JsonOptions), "application/json; charset=utf-8", Encoding.UTF8, status);

        private static IResult Error(int status, string message) => Json(new JsonObject { ["error"] = message }, status);
    }
}
