// Stands in for the access-control (ACP) REST service that LanneTra.Security.Authorization.AcpHttpAuthorizationProvider
// calls (meta/v7/... and auth/v7/...). It answers only from the data it is given: subsystems with their activities,
// struct contexts and the permissions of each subject. A subject it does not know has no permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Stubs.LocalHttp;

namespace Stubs.AcpServer
{
    public sealed class AcpData
    {
        public List<AcpSubsystem> Subsystems { get; set; } = new List<AcpSubsystem>();
        public List<AcpStructContext> StructContexts { get; set; } = new List<AcpStructContext>();
        public List<AcpSubject> Subjects { get; set; } = new List<AcpSubject>();

        public static AcpData FromJson(string json) =>
            JsonSerializer.Deserialize<AcpData>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

    public sealed class AcpSubsystem
    {
        public string Token { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public List<AcpActivity> Activities { get; set; } = new List<AcpActivity>();
    }

    public sealed class AcpActivity
    {
        public string Token { get; set; }
        public string Name { get; set; }
        /// <summary>"operation", "role" or "action".</summary>
        public string Type { get; set; }
    }

    public sealed class AcpStructContext
    {
        public string Token { get; set; }
        public string Name { get; set; }
    }

    public sealed class AcpSubject
    {
        /// <summary>Subject token (a SID, "S-...", or a composite user id).</summary>
        public string Subject { get; set; }
        public List<AcpGrant> Permissions { get; set; } = new List<AcpGrant>();
    }

    public sealed class AcpGrant
    {
        public string Activity { get; set; }
        /// <summary>Struct context tokens the activity is granted in; empty - without a context.</summary>
        public List<string> StructContexts { get; set; } = new List<string>();
    }

    /// <summary>
    /// ACP stand-in on http://127.0.0.1:port/.
    /// </summary>
    public sealed class AcpServerStandIn : LocalHttpServer
    {
        private readonly AcpData data;

        public AcpServerStandIn(AcpData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
        }

        protected override Response Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, System.Net.WebHeaderCollection headers)
        {
            JsonNode request = string.IsNullOrEmpty(body) ? null : JsonNode.Parse(body);
            switch (method + " " + path)
            {
                case "GET meta/v7/app":
                    return Json(data.Subsystems.Select(s => new { Token = s.Token, Name = s.Name, DisplayName = s.Name, Description = (string)null, Version = s.Version }));
                case "GET meta/v7/activity":
                {
                    var subsystem = data.Subsystems.FirstOrDefault(s => s.Token == query["app"]);
                    int types = ParseActivityType(query["activityType"]);
                    var activities = subsystem?.Activities.Where(a => (TypeBit(a.Type) & types) != 0) ?? Enumerable.Empty<AcpActivity>();
                    return Json(activities.Select(a => new { Token = a.Token, Type = a.Type, Name = a.Name, DisplayName = a.Name, Description = (string)null, Attributes = new string[0] }));
                }
                case "GET meta/v7/subject-token":
                {
                    var subject = FindSubject(query["subject"]);
                    return subject == null ? Response.NotFound() : Response.Text(subject.Subject);
                }
                case "POST meta/v7/struct-context-token":
                    return Json(request.AsArray().Select(n => data.StructContexts.FirstOrDefault(c => c.Name == (string)n)?.Token));
                case "POST meta/v7/struct-context-info":
                    return Json(request.AsArray()
                        .Select(n => data.StructContexts.FirstOrDefault(c => c.Token == (string)n))
                        .Where(c => c != null)
                        .Select(c => new { Token = c.Token, Name = c.Name, DisplayName = c.Name, Description = (string)null }));
                case "POST auth/v7/authorize":
                {
                    var subject = FindSubject((string)request["SubjectToken"]);
                    return Json(request["Permissions"].AsArray().Select(p => IsGranted(subject, (string)p["ActivityToken"], (string)p["StructContextToken"])));
                }
                case "POST auth/v7/struct-context":
                {
                    var grant = FindSubject((string)request["SubjectToken"])?.Permissions.FirstOrDefault(g => g.Activity == (string)request["ActivityToken"]);
                    return Json(new { Success = grant != null, StructContexts = grant?.StructContexts ?? new List<string>() });
                }
                case "POST auth/v7/app-permissions":
                    return AppPermissions(request);
                case "POST auth/v7/assignment":
                {
                    string activity = (string)request["ActivityToken"];
                    string context = (string)request["StructContextToken"];
                    return Json(data.Subjects.Where(s => IsGranted(s, activity, context)).Select(s => new
                    {
                        Subject = s.Subject,
                        Permissions = new[] { new { Activity = activity, StructContext = context, Group = (string)null, Attributes = new string[0] } }
                    }));
                }
                default:
                    return null;
            }
        }

        private Response AppPermissions(JsonNode request)
        {
            var subject = FindSubject((string)request["SubjectToken"]);
            var subsystem = data.Subsystems.FirstOrDefault(s => s.Token == (string)request["SubsystemToken"]);
            int types = (int)request["ActivityType"];
            var permissions = new List<object>();
            var contextLists = new List<string[]>();
            if (subject != null && subsystem != null)
            {
                foreach (var grant in subject.Permissions)
                {
                    var activity = subsystem.Activities.FirstOrDefault(a => a.Token == grant.Activity);
                    if (activity == null || (TypeBit(activity.Type) & types) == 0)
                        continue;
                    contextLists.Add(grant.StructContexts.ToArray());
                    permissions.Add(new
                    {
                        ActivityToken = grant.Activity,
                        Groups = new[] { new { ContextIndex = contextLists.Count - 1, GroupToken = string.Empty, AttributeTokens = new string[0] } }
                    });
                }
            }
            return Json(new { Permissions = permissions, StructContexts = contextLists });
        }

        private AcpSubject FindSubject(string token) =>
            string.IsNullOrEmpty(token) ? null : data.Subjects.FirstOrDefault(s => string.Equals(s.Subject, token, StringComparison.OrdinalIgnoreCase));

        private static bool IsGranted(AcpSubject subject, string activity, string structContext)
        {
            var grant = subject?.Permissions.FirstOrDefault(g => g.Activity == activity);
            if (grant == null)
                return false;
            return string.IsNullOrEmpty(structContext) || grant.StructContexts.Contains(structContext);
        }

        private static int TypeBit(string type)
        {
            switch ((type ?? string.Empty).ToLowerInvariant())
            {
                case "operation": return 1;
                case "role": return 2;
                case "action": return 4;
                default: return 0;
            }
        }

        /// <summary>
        /// Flags by name ("Operation, Role") or by number.
        /// </summary>
        private static int ParseActivityType(string value)
        {
            if (int.TryParse(value, out int number))
                return number;
            int result = 0;
            foreach (var part in (value ?? string.Empty).Split(','))
                result |= TypeBit(part.Trim()) | (part.Trim().Equals("All", StringComparison.OrdinalIgnoreCase) ? 7 : 0);
            return result;
        }

        private static Response Json(object value) => Response.Json(JsonSerializer.Serialize(value));
    }
}
