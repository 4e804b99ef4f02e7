/*
 * Stands in for the MyCloudData table service (api.tabledata.example/v2) as
 * BRIRENEX.Cloud.MyCloudData.MyCloudData calls it: tables (schema/table), their fields and the
 * fields' UI settings (schema/table/field, schema/table/metadata), shares (schema/share/table),
 * records (data/table, data/table/all, data/tablefilter, data/tablecount), binary field data
 * (data/files) and the user (user). Each account (see SignIn.cs) keeps its tables in memory, with
 * typed values per field type; table and record ids are issued here (table ids never repeat in a
 * process, as the component caches schemas by table id). The token comes raw in the Authorization
 * header. Errors come as {"error": "..."}: 401 without a token issued by SignIn, 404 for an unknown
 * table, field or record, 400 for a bad request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace StandIns
{
    /// <summary>
    /// Resolves the caller's account through SignIn and creates its Store on first use, numbering
    /// users in the order their accounts first appear. Each request is wrapped in a Call, whose
    /// Value reads a parameter from the query string first and from the JSON body second. The
    /// request is then routed on the method plus the path after "/v2/". Values are kept typed per
    /// field: FromText parses the text the component sends into a long, double, bool, DateTime,
    /// TimeSpan or length-checked string, and Text formats a stored value back into text. Query
    /// filters records with Matches, sorts them with Compare (nulls first, ties broken by record
    /// id), pages them and returns only the chosen fields, giving each binary field as a data/files
    /// URL plus a hasdata flag. An ApiError thrown at any step becomes that status with an
    /// {"error"} body.
    /// </summary>
    internal static class MyCloudData
    {
        private const string FilesUrl = "https://api.tabledata.example/v2/data/files";
        private static readonly string[] types = { "int", "float", "nvarchar", "bit", "datetime", "date", "time", "varbinary" };
        private static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();
        private static readonly Dictionary<string, Store> stores = new Dictionary<string, Store>();
        private static int lastTableId;

        internal static void Handle(StandInRequest request)
        {
            try
            {
                string account = SignIn.AccountOf(request);
                if (account == null)
                {
                    throw new ApiError(401, "The access token is missing, or was not issued by this server.");
                }
                Store store;
                if (!stores.TryGetValue(account, out store))
                {
                    store = new Store { UserId = stores.Count + 1 };
                    stores[account] = store;
                }
                var call = new Call(request);
                // The route sends only paths starting with "/v2/" here.
                switch (request.Method + " " + request.Path.Substring(4))
                {
                    case "GET user":
                        call.Answer(new Dictionary<string, object>
                        {
                            { "id", store.UserId }, { "email", account + "@tabledata.example" }, { "firstname", account },
                            { "name", "" }, { "company", "" }, { "status", "subscription" }
                        });
                        break;
                    case "GET schema/table":
                        call.Answer(store.Tables.Select(t => TableJson(store, t)).ToList());
                        break;
                    case "POST schema/table":
                        var created = new Table { Id = ++lastTableId, Name = NewTableName(store, call.Value("tablename"), null) };
                        store.Tables.Add(created);
                        call.Answer(TableJson(store, created));
                        break;
                    case "PUT schema/table":
                        Table renamed = TableOf(store, call);
                        renamed.Name = NewTableName(store, call.Value("newname"), renamed);
                        call.Answer(TableJson(store, renamed));
                        break;
                    case "DELETE schema/table":
                        store.Tables.Remove(TableOf(store, call));
                        call.Answer(new Dictionary<string, object>());
                        break;
                    case "GET schema/table/field":
                        Fields(call, TableOf(store, call));
                        break;
                    case "POST schema/table/field":
                    case "PUT schema/table/field":
                        SaveField(call, TableOf(store, call));
                        break;
                    case "DELETE schema/table/field":
                        Table from = TableOf(store, call);
                        Column removed = from.Column(call.Value("fieldname"));
                        from.Columns.Remove(removed);
                        foreach (Dictionary<string, object> row in from.Rows.Values)
                        {
                            row.Remove(removed.Name);
                        }
                        call.Answer(new Dictionary<string, object>());
                        break;
                    case "POST schema/table/metadata":
                        Column described = TableOf(store, call).Column(call.Value("fieldname"));
                        described.Settings = call.Body.Where(p => p.Key != "tableid" && p.Key != "fieldname").ToDictionary(p => p.Key, p => p.Value);
                        call.Answer(new Dictionary<string, object>());
                        break;
                    case "GET schema/share/table":
                        Table shared = TableOf(store, call);
                        call.Answer(shared.Shares.Select(s => new Dictionary<string, object>
                        {
                            { "tableid", shared.Id }, { "email", s.Key }, { "permissions", s.Value }
                        }).ToList());
                        break;
                    case "POST schema/share/table":
                        Share(call, TableOf(store, call));
                        break;
                    case "POST data/table":
                        Table into = TableOf(store, call);
                        var added = into.Columns.ToDictionary(c => c.Name, c => (object)null);
                        Set(into, added, call.Body);
                        into.Rows[++into.LastRowId] = added;
                        call.Answer(new Dictionary<string, object> { { "_ID", into.LastRowId } });
                        break;
                    case "PUT data/table":
                    case "PUT data/table/all":
                        Update(call, TableOf(store, call));
                        break;
                    case "DELETE data/table":
                        Table of = TableOf(store, call);
                        List<long> ids = (call.Value("recordid") ?? "").Split(',').Select(id => RowOf(of, id).Key).ToList();
                        ids.ForEach(id => of.Rows.Remove(id));
                        call.Answer(new Dictionary<string, object>());
                        break;
                    case "DELETE data/table/all":
                        TableOf(store, call).Rows.Clear();
                        call.Answer(new Dictionary<string, object>());
                        break;
                    case "POST data/tablefilter":
                        Query(call, TableOf(store, call), false);
                        break;
                    case "POST data/tablecount":
                        Query(call, TableOf(store, call), true);
                        break;
                    case "GET data/files":
                    case "POST data/files":
                        Blob(call, TableOf(store, call));
                        break;
                    default:
                        throw new ApiError(404, "No such address: " + request.Method + " " + request.Path);
                }
            }
            catch (ApiError error)
            {
                request.SendJson(error.Status, Json.Object("error", error.Message));
            }
        }

        private static Dictionary<string, object> TableJson(Store store, Table table)
        {
            return new Dictionary<string, object>
            {
                { "tableid", table.Id }, { "tablename", table.Name }, { "permissions", "CRUD" }, { "ownerid", store.UserId }, { "isowner", true }
            };
        }

        private static string NewTableName(Store store, string name, Table renamed)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ApiError(400, "A table needs a name.");
            }
            if (store.Tables.Any(t => t != renamed && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ApiError(400, "A table named " + name + " already exists.");
            }
            return name;
        }

        private static Table TableOf(Store store, Call call)
        {
            string id = call.Value("tableid");
            Table table = store.Tables.FirstOrDefault(t => t.Id.ToString(CultureInfo.InvariantCulture) == id);
            if (table == null)
            {
                throw new ApiError(404, "Table " + id + " not found.");
            }
            return table;
        }

        private static KeyValuePair<long, Dictionary<string, object>> RowOf(Table table, string id)
        {
            long key;
            Dictionary<string, object> row;
            if (!long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out key) || !table.Rows.TryGetValue(key, out row))
            {
                throw new ApiError(404, "Record " + id + " not found in table " + table.Id + ".");
            }
            return new KeyValuePair<long, Dictionary<string, object>>(key, row);
        }

        // GET schema/table/field: the _ID column, then each field with its UI settings as they were saved.
        private static void Fields(Call call, Table table)
        {
            var fields = new List<object> { new Dictionary<string, object> { { "column_name", "_ID" }, { "data_type", "bigint" }, { "is_nullable", "NO" } } };
            foreach (Column column in table.Columns)
            {
                var field = new Dictionary<string, object>(column.Settings)
                {
                    ["column_name"] = column.Name, ["data_type"] = column.Type, ["is_nullable"] = "YES"
                };
                if (column.Length.HasValue)
                {
                    field["character_maximum_length"] = column.Length.Value;
                }
                fields.Add(field);
            }
            call.Answer(fields);
        }

        // POST adds a field (fieldname); PUT renames (oldname -> newname) and retypes one, converting
        // its stored values (those that don't convert become null).
        private static void SaveField(Call call, Table table)
        {
            Column column = call.Request.Method == "POST" ? null : table.Column(call.Value("oldname"));
            string name = call.Value(column == null ? "fieldname" : "newname");
            string type = (call.Value("datatype") ?? "").ToLowerInvariant();
            if (string.IsNullOrWhiteSpace(name) || name == "_ID" || !types.Contains(type))
            {
                throw new ApiError(400, "A field needs a name and one of the types " + string.Join(", ", types) + ".");
            }
            if (table.Columns.Any(c => c != column && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ApiError(400, "Table " + table.Id + " already has a field named " + name + ".");
            }
            int length;
            var changed = new Column
            {
                Name = name, Type = type, Settings = column == null ? new Dictionary<string, object>() : column.Settings,
                Length = type == "nvarchar" && int.TryParse(call.Value("length"), out length) ? length : (int?)null
            };
            if (column == null)
            {
                table.Columns.Add(changed);
            }
            else
            {
                table.Columns[table.Columns.IndexOf(column)] = changed;
            }
            foreach (Dictionary<string, object> row in table.Rows.Values)
            {
                object value = column == null ? null : row[column.Name];
                if (column != null)
                {
                    row.Remove(column.Name);
                }
                try
                {
                    row[name] = value == null || column.Type == type ? value : FromText(changed, Text(column, value));
                }
                catch (ApiError)
                {
                    row[name] = null;
                }
            }
            call.Answer(new Dictionary<string, object>());
        }

        private static void Share(Call call, Table table)
        {
            string email = call.Value("email");
            if (string.IsNullOrWhiteSpace(email))
            {
                throw new ApiError(400, "A share needs an email.");
            }
            string permissions = call.Value("permissions") ?? "";
            if (permissions.Length == 0)
            {
                table.Shares.Remove(email);
            }
            else
            {
                table.Shares[email] = permissions;
            }
            call.Answer(new Dictionary<string, object>());
        }

        // PUT data/table: one record (its _ID among the fields) or those in idlist; PUT data/table/all: every record.
        private static void Update(Call call, Table table)
        {
            IEnumerable<Dictionary<string, object>> rows;
            object idList;
            if (call.Request.Path.EndsWith("/all"))
            {
                rows = table.Rows.Values;
            }
            else if (call.Body.TryGetValue("idlist", out idList))
            {
                rows = ((object[])idList).Select(id => RowOf(table, Convert.ToString(id, CultureInfo.InvariantCulture)).Value).ToList();
            }
            else
            {
                object id;
                ((Dictionary<string, object>)call.Body["fields"]).TryGetValue("_ID", out id);
                rows = new[] { RowOf(table, id as string).Value };
            }
            foreach (Dictionary<string, object> row in rows)
            {
                Set(table, row, call.Body);
            }
            call.Answer(new Dictionary<string, object>());
        }

        private static void Set(Table table, Dictionary<string, object> row, Dictionary<string, object> body)
        {
            object fields;
            body.TryGetValue("fields", out fields);
            foreach (KeyValuePair<string, object> field in (fields as Dictionary<string, object>) ?? new Dictionary<string, object>())
            {
                if (field.Key != "_ID")
                {
                    Column column = table.Column(field.Key);
                    if (column.Type == "varbinary")
                    {
                        throw new ApiError(400, "Binary field " + column.Name + " takes its data through data/files.");
                    }
                    row[column.Name] = FromText(column, field.Value == null ? null : Convert.ToString(field.Value, CultureInfo.InvariantCulture));
                }
            }
        }

        // POST data/tablefilter (the page of records found) or data/tablecount ({"count"} of all found).
        private static void Query(Call call, Table table, bool count)
        {
            object filters, sorting;
            call.Body.TryGetValue("filters", out filters);
            call.Body.TryGetValue("sorting", out sorting);
            var found = table.Rows.Where(row => Matches(table, row.Value, (object[])filters ?? new object[0])).ToList();
            if (count)
            {
                call.Answer(new Dictionary<string, object> { { "count", found.Count } });
                return;
            }
            var order = ((object[])sorting ?? new object[0]).Cast<Dictionary<string, object>>()
                .Select(s => new KeyValuePair<Column, bool>(table.Column((string)s["field"]), "desc".Equals(s["sortorder"] as string, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            found.Sort((a, b) =>
            {
                foreach (KeyValuePair<Column, bool> by in order)
                {
                    int compared = Compare(a.Value[by.Key.Name], b.Value[by.Key.Name]);
                    if (compared != 0)
                    {
                        return by.Value ? -compared : compared;
                    }
                }
                return a.Key.CompareTo(b.Key);
            });
            int pageSize = call.Body.ContainsKey("pagesize") ? Convert.ToInt32(call.Body["pagesize"]) : 0;
            if (pageSize > 0)
            {
                found = found.Skip(pageSize * Convert.ToInt32(call.Body["pageindex"])).Take(pageSize).ToList();
            }
            string fields = call.Value("fields");
            List<Column> columns = string.IsNullOrEmpty(fields) || fields == "*"
                ? table.Columns
                : fields.Split(',').Select(name => table.Column(name.Trim())).ToList();
            call.Answer(found.Select(row =>
            {
                var record = new Dictionary<string, object> { { "_ID", row.Key } };
                foreach (Column column in columns)
                {
                    object value = row.Value[column.Name];
                    record[column.Name] = column.Type == "varbinary"
                        ? new Dictionary<string, object>
                        {
                            { "url", FilesUrl + "?tableid=" + table.Id + "&id=" + row.Key + "&fieldname=" + Uri.EscapeDataString(column.Name) },
                            { "hasdata", value != null }
                        }
                        : value is long || value is double || value is bool || value == null ? value : Text(column, value);
                }
                return record;
            }).ToList());
        }

        // Filters in order, each joined to those before it by its logical operator (AND unless OR).
        private static bool Matches(Table table, Dictionary<string, object> row, object[] filters)
        {
            bool result = true;
            for (int i = 0; i < filters.Length; i++)
            {
                var filter = (Dictionary<string, object>)filters[i];
                Column column = table.Column((string)filter["field"]);
                object have = row[column.Name];
                object value;
                filter.TryGetValue("value", out value);
                string wanted = value as string;
                bool match;
                switch ((string)filter["operator"])
                {
                    case "ISNULL":
                        match = have == null;
                        break;
                    case "ISNOTNULL":
                        match = have != null;
                        break;
                    case "LIKE":
                        match = have != null && Regex.IsMatch(Text(column, have), "^" + Regex.Escape(wanted ?? "").Replace("%", ".*").Replace("_", ".") + "$",
                                                              RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        break;
                    case "STARTSWITH":
                        match = have != null && Text(column, have).StartsWith(wanted ?? "", StringComparison.OrdinalIgnoreCase);
                        break;
                    case "ENDSWITH":
                        match = have != null && Text(column, have).EndsWith(wanted ?? "", StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        int compared = Compare(have, FromText(column, wanted));
                        switch ((string)filter["operator"])
                        {
                            case "=": match = have != null && compared == 0; break;
                            case "<>": match = have != null && compared != 0; break;
                            case ">": match = have != null && compared > 0; break;
                            case ">=": match = have != null && compared >= 0; break;
                            case "<": match = have != null && compared < 0; break;
                            case "<=": match = have != null && compared <= 0; break;
                            default: throw new ApiError(400, "Unknown operator " + filter["operator"] + ".");
                        }
                        break;
                }
                result = i == 0 ? match : "OR".Equals(filter["logical"]) ? result || match : result && match;
            }
            return result;
        }

        // Nulls first; text without case.
        private static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            return a is string ? string.Compare((string)a, (string)b, StringComparison.OrdinalIgnoreCase) : ((IComparable)a).CompareTo(b);
        }

        // A value as the component sends it (text) -> the stored value of the field's type.
        private static object FromText(Column column, string text)
        {
            if (text == null)
            {
                return null;
            }
            try
            {
                switch (column.Type)
                {
                    case "int": return long.Parse(text, CultureInfo.InvariantCulture);
                    case "float": return double.Parse(text, CultureInfo.InvariantCulture);
                    case "bit": return bool.Parse(text);
                    case "datetime":
                    case "date": return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    case "time": return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                throw new ApiError(400, "'" + text + "' is no " + column.Type + " value for field " + column.Name + ".");
            }
            if (column.Length.HasValue && text.Length > column.Length.Value)
            {
                throw new ApiError(400, "Field " + column.Name + " holds at most " + column.Length + " characters.");
            }
            return text;
        }

        private static string Text(Column column, object value)
        {
            switch (column.Type)
            {
                case "datetime": return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                case "date": return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case "time": return ((TimeSpan)value).ToString("c");
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        // GET data/files gives a binary field's bytes; POST data/files stores the one file of a multipart body.
        private static void Blob(Call call, Table table)
        {
            KeyValuePair<long, Dictionary<string, object>> row = RowOf(table, call.Value("id"));
            Column column = table.Column(call.Value("fieldname"));
            if (column.Type != "varbinary")
            {
                throw new ApiError(400, "Field " + column.Name + " is not binary.");
            }
            if (call.Request.Method == "GET")
            {
                var data = row.Value[column.Name] as byte[];
                if (data == null)
                {
                    throw new ApiError(404, "Field " + column.Name + " of record " + row.Key + " holds no data.");
                }
                call.Request.Send(200, "application/octet-stream", data);
                return;
            }
            Part file = call.Request.Multipart().FirstOrDefault();
            if (file == null)
            {
                throw new ApiError(400, "The file must come as multipart/form-data.");
            }
            row.Value[column.Name] = file.Content;
            call.Answer(new Dictionary<string, object>());
        }

        // One request: its parameters come in the query or, as JSON, in the body.
        private sealed class Call
        {
            internal Call(StandInRequest request)
            {
                Request = request;
                bool json = (request.Headers["Content-Type"] ?? "").StartsWith("application/json", StringComparison.OrdinalIgnoreCase);
                Body = json && request.Body.Length > 0
                    ? serializer.DeserializeObject(Encoding.UTF8.GetString(request.Body)) as Dictionary<string, object>
                    : null;
                Body = Body ?? new Dictionary<string, object>();
            }

            internal StandInRequest Request { get; private set; }

            internal Dictionary<string, object> Body { get; private set; }

            internal string Value(string name)
            {
                object value;
                return Request.Param(name) ??
                       (Body.TryGetValue(name, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null);
            }

            internal void Answer(object answer)
            {
                Request.SendJson(200, serializer.Serialize(answer));
            }
        }

        private sealed class Store
        {
            public int UserId;
            public readonly List<Table> Tables = new List<Table>();
        }

        private sealed class Table
        {
            public int Id;
            public string Name;
            public long LastRowId;
            public readonly List<Column> Columns = new List<Column>();
            public readonly SortedDictionary<long, Dictionary<string, object>> Rows = new SortedDictionary<long, Dictionary<string, object>>();
            public readonly Dictionary<string, string> Shares = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public Column Column(string name)
            {
                Column column = Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    throw new ApiError(404, "Table " + Id + " has no field " + name + ".");
                }
                return column;
            }
        }

        private sealed class Column
        {
            public string Name;
            public string Type;
            public int? Length;
            public Dictionary<string, object> Settings;
        }

        private sealed class ApiError : Exception
        {
            public ApiError(int status, string message)
                : base(message)
            {
                Status = status;
            }

            public int Status { get; private set; }
        }
    }
}
