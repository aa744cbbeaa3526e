// Stands in for the user directory service that LanneTra.Security.UserInfo.UserInfoConnector calls
// (GET ResolveUserId, POST FindUsers, GET FindMatches). It answers only from the user records it is given;
// an unknown user is not found (404 for ResolveUserId, empty lists otherwise).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Stubs.LocalHttp;

namespace Stubs.UserDirectory
{
    public sealed class UserDirectoryStandIn : LocalHttpServer
    {
        private readonly List<Dictionary<string, string>> users;

        /// <summary>
        /// usersJson: array of objects, property name (UserId, AccountName, Fio, ...) to value. UserId is the
        /// composite identifier, parts separated by '\n' (S-..., C-..., K-..., T-...).
        /// </summary>
        public UserDirectoryStandIn(string usersJson)
        {
            users = JsonNode.Parse(usersJson).AsArray()
                .Select(u => u.AsObject().ToDictionary(p => p.Key, p => p.Value?.ToString(), StringComparer.OrdinalIgnoreCase))
                .ToList();
        }

        protected override Response Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, System.Net.WebHeaderCollection headers)
        {
            switch (method + " " + path)
            {
                case "GET ResolveUserId":
                {
                    var user = users.FirstOrDefault(u => Identifies(u, query["userId"]));
                    return user == null ? Response.NotFound() : Response.Text(Get(user, "UserId"));
                }
                case "POST FindUsers":
                {
                    var request = JsonNode.Parse(body);
                    var conditions = request["conditions"]?.AsArray()
                        .Select(c => ((string)c["propertyName"], (string)c["value"])).ToList() ?? new List<(string, string)>();
                    var select = request["selectProperties"]?.AsArray().Select(p => (string)p).ToList();
                    int max = (int?)request["maxCount"] ?? 0;
                    var found = users.Where(u => conditions.All(c => string.Equals(Get(u, c.Item1), c.Item2, StringComparison.OrdinalIgnoreCase)));
                    if (max > 0)
                        found = found.Take(max);
                    var result = new JsonArray();
                    foreach (var user in found)
                    {
                        var item = new JsonObject();
                        foreach (var pair in user)
                            if (select == null || select.Count == 0 || select.Contains(pair.Key, StringComparer.OrdinalIgnoreCase))
                                item[char.ToLowerInvariant(pair.Key[0]) + pair.Key.Substring(1)] = Value(pair.Value);
                        result.Add(item);
                    }
                    return Response.Json(result.ToJsonString());
                }
                case "GET FindMatches":
                {
                    string property = query["propertyName"], value = query["value"];
                    var ids = users.Where(u => string.Equals(Get(u, property), value, StringComparison.OrdinalIgnoreCase)).Select(u => Get(u, "UserId"));
                    return Response.Json(JsonSerializer.Serialize(ids.ToArray()));
                }
                default:
                    return null;
            }
        }

        private static string Get(Dictionary<string, string> user, string property) =>
            property != null && user.TryGetValue(property, out var value) ? value : null;

        /// <summary>
        /// True/false stay booleans, everything else is a string.
        /// </summary>
        private static JsonNode Value(string value) =>
            bool.TryParse(value, out var flag) ? JsonValue.Create(flag) : JsonValue.Create(value);

        /// <summary>
        /// The id names the user when it is one of the parts of the user's composite id, or the account or
        /// principal name.
        /// </summary>
        private static bool Identifies(Dictionary<string, string> user, string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return false;
            var parts = (Get(user, "UserId") ?? string.Empty).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            var asked = id.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            return asked.Any(a => parts.Contains(a, StringComparer.OrdinalIgnoreCase))
                   || string.Equals(Get(user, "AccountName"), id, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(Get(user, "UserPrincipalName"), id, StringComparison.OrdinalIgnoreCase);
        }
    }
}
