/*
 * Exercises the MyCloudData client against tables each test creates. Connected opens a session
 * with an issued token, NewTable creates a table and saves its fields, and Add stages records. The
 * tests cover table management, schema edits, filtered, sorted and paged queries, record updates,
 * binary fields, sharing, the current user, lookup lists, service error messages, and parsing of
 * raw schema JSON. Changes made through a table object stay local until a save call: SaveMetaData
 * or Save for fields, SaveEntities for records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BRIRENEX.Cloud.MyCloudData;
using BRIRENEX.Cloud.MyCloudData.Entities;
using BRIRENEX.Cloud.MyCloudData.Entities.Enumerations;
using BRIRENEX.Cloud.MyCloudData.Exceptions;
using BRIRENEX.Cloud.MyCloudData.FieldValues;
using BRIRENEX.Cloud.MyCloudData.MetaData;
using BRIRENEX.Cloud.MyCloudData.Serialization;
using BRIRENEX.Cloud.MyCloudData.Shares;
using BRIRENEX.Cloud.MyCloudData.Tables;
using BRIRENEX.Cloud.MyCloudData.Users;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    [Collection("StandIns")]
    public class MyCloudDataTests
    {
        private static MyCloudData Connected(string account)
        {
            var db = new MyCloudData();
            db.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            db.Open();
            return db;
        }

        /// <summary>
        /// String fields get a maximum size of 20 and other types none. Fields exist on the service
        /// only after SaveMetaData, so the returned table can take records at once.
        /// </summary>
        private static MyCloudDataTable NewTable(MyCloudData db, string name, params (string Name, MyCloudDataFieldDataType Type)[] fields)
        {
            MyCloudDataTable table = db.CreateTable(name);
            foreach (var field in fields)
                table.MetaData.AddField(field.Name, field.Type, field.Type == MyCloudDataFieldDataType.String ? 20 : (int?)null);
            table.SaveMetaData();
            return table;
        }

        /// <summary>
        /// Creates a record but does not save it; callers stage several and then call SaveEntities.
        /// Points and note are set only when given, so they stay null otherwise, and the Null and
        /// NotNull filters in QueryRecords depend on that.
        /// </summary>
        private static MyCloudDataEntity Add(MyCloudDataTable table, string name, int? points = null, string note = null)
        {
            MyCloudDataEntity entity = table.CreateEntity();
            entity.SetValue("name", name);
            if (points.HasValue)
                entity.SetValue("points", points.Value);
            if (note != null)
                entity.SetValue("note", note);
            return entity;
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            Ui.Run(() =>
            {
                var db = new MyCloudData();
                Ui.WithLoginPanel(db, db.Authenticator, "mcd-panel");
                db.Open();
                Assert.True(db.Active);
                Assert.Empty(db.Tables);

                // Closing deactivates the connection and also signs the authenticator out.
                db.Close();
                Assert.False(db.Active);
                Assert.False(db.Authenticator.SignedIn);
            });
        }

        [Fact]
        public void ManageTables()
        {
            var db = Connected("mcd-tables");
            MyCloudDataTable table = NewTable(db, "Orders", ("name", MyCloudDataFieldDataType.String));
            // The name lookup ignores case: "orders" finds the table created as "Orders".
            Assert.Equal(table.TableId, db.GetTableByName("orders").TableId);
            Assert.Equal("Orders", db.GetTableById(table.TableId).TableName);

            table.TableName = "Sales";
            // Renaming the table object alone changes nothing on the service until UpdateTable
            // sends it.
            db.UpdateTable(table);
            Assert.Equal(new[] { "Sales" }, db.Tables.Select(t => t.TableName));

            Add(table, "pen");
            table.SaveEntities();
            Assert.Single(table.Query());
            // Truncating removes the records but keeps the table, so the same table object can
            // still be queried.
            db.TruncateTable(table.TableId);
            Assert.Empty(table.Query());

            db.DeleteTable(table.TableId);
            // Looking up a missing table by name returns null rather than throwing.
            Assert.Null(db.GetTableByName("Sales"));
            Assert.Empty(db.GetTables());
        }

        [Fact]
        public void ChangeSchema()
        {
            var db = Connected("mcd-schema");
            MyCloudDataTable table = db.CreateTable("contacts");
            MyCloudDataTableMetaData meta = table.MetaData;
            Assert.Empty(meta.Fields);
            MyCloudDataFieldMetaData name = meta.AddField("name", MyCloudDataFieldDataType.String, 40);
            name.LabelText = "Name";
            name.Width = 120;
            name.IsRequired = true;
            meta.AddField("age", MyCloudDataFieldDataType.String, 3);
            meta.AddField("note", MyCloudDataFieldDataType.String, 100);
            MyCloudDataFieldMetaData kind = meta.AddField("kind", MyCloudDataFieldDataType.Integer);
            // A combo-box field whose typed value "1" displays as "Friend".
            kind.TypedFieldType = TypedFieldTypes.ComboBox;
            kind.TypedValues.Add("1", "Friend");
            meta.Save();

            // Drops the cached schema so MetaData is read again from the service and the edits
            // below apply to what was saved.
            table.InvalidateCachedMetaData();
            meta = table.MetaData;
            meta.GetField("name").FieldName = "fullname";
            // Changes the age field's type from String to Integer in place.
            meta.AddOrUpdateField("age", MyCloudDataFieldDataType.Integer);
            meta.Fields.Remove(meta.GetField("note"));
            table.SaveMetaData();
            meta.Save();

            MyCloudDataTableMetaData saved = db.GetTableMetaData(table.TableId);
            // The saved field order is kept, and the renamed field still has its label, width,
            // required flag and maximum size.
            Assert.Equal(new[] { "fullname", "age", "kind" }, saved.Fields.Select(f => f.FieldName));
            MyCloudDataFieldMetaData full = saved.GetField("fullname");
            Assert.Equal(("Name", 120, true, 40), (full.LabelText, full.Width, full.IsRequired, full.MaxSize));
            Assert.Equal(MyCloudDataFieldDataType.Integer, saved.GetField("age").DataType);
            Assert.Equal(TypedFieldTypes.ComboBox, saved.GetField("kind").TypedFieldType);
            Assert.Equal("Friend", saved.GetField("kind").TypedValues.Single().DisplayValue);

            saved.GetField("kind").Description = "Kind of contact";
            // Saves the description of a single field without resending the whole schema.
            db.UpdateExtraMetaData(saved.GetField("kind"));
            db.DeleteMetaDataField(table.TableId, "age");
            saved = db.GetTableMetaData(table.TableId);
            Assert.Equal(new[] { "fullname", "kind" }, saved.Fields.Select(f => f.FieldName));
            Assert.Equal("Kind of contact", saved.GetField("kind").Description);
        }

        [Fact]
        public void QueryRecords()
        {
            var db = Connected("mcd-query");
            MyCloudDataTable table = NewTable(db, "scores", ("name", MyCloudDataFieldDataType.String),
                                              ("points", MyCloudDataFieldDataType.Integer), ("note", MyCloudDataFieldDataType.String));
            Add(table, "ann", 10);
            Add(table, "bob", 20, "x");
            Add(table, "cid", 30);
            Add(table, "dan", 40, "y");
            table.SaveEntities();

            // Clears the filters on every call so only one condition applies, and returns the
            // matching names comma-joined in stored order.
            Func<string, object, ComparisonOperator, string> names = (field, value, comparison) =>
            {
                table.Filters.Clear();
                table.Filters.Add(field, value, comparison);
                return string.Join(",", table.Query().Select(e => e.GetValue<string>("name")));
            };
            Assert.Equal("bob", names("points", 20, ComparisonOperator.Equal));
            Assert.Equal("ann,cid,dan", names("points", 20, ComparisonOperator.NotEqual));
            // Like uses % as a wildcard: "%n%" matches the two names containing n.
            Assert.Equal("ann,dan", names("name", "%n%", ComparisonOperator.Like));
            Assert.Equal("cid,dan", names("points", 20, ComparisonOperator.Greater));
            Assert.Equal("bob,cid,dan", names("points", 20, ComparisonOperator.GreaterOrEqual));
            Assert.Equal("ann", names("points", 20, ComparisonOperator.Less));
            Assert.Equal("ann,bob", names("points", 20, ComparisonOperator.LessOrEqual));
            // StartsWith ignores case here: "B" matches "bob".
            Assert.Equal("bob", names("name", "B", ComparisonOperator.StartsWith));
            Assert.Equal("ann,dan", names("name", "n", ComparisonOperator.EndsWith));
            // Null matches the records whose note was never set by Add.
            Assert.Equal("ann,cid", names("note", null, ComparisonOperator.Null));
            Assert.Equal("bob,dan", names("note", null, ComparisonOperator.NotNull));
            // Adds an Or condition to the NotNull filter left from the previous call. Note not
            // null, or points greater than 35, still gives bob and dan, since dan meets both.
            table.Filters.Add("points", 35, ComparisonOperator.Greater, LogicalOperator.Or);
            Assert.Equal("bob,dan", string.Join(",", table.Query().Select(e => e.GetValue<string>("name"))));

            table.Filters.Clear();
            table.Sorting.Add("points", SortOrder.Descending);
            table.PageSize = 2;
            // Sorted descending the points are 40, 30, 20, 10; with two per page, PageIndex 1 is
            // the second page (20 and 10), so the index counts from zero.
            table.PageIndex = 1;
            MyCloudDataEntityQueryResult page = table.Query(new List<string> { "name" });
            Assert.Equal(new[] { "bob", "ann" }, page.Select(e => e.GetValue<string>("name")));
            // Only the name field was requested, so points comes back null.
            Assert.Null(page[0].GetValue("points"));
            Assert.Equal((2, 1, 4), (page.PageSize, page.PageIndex, page.TotalRecords));

            // A query built by hand needs the table's DataTypeLookupList for its filter
            // collection. GetQueryCount then counts the matches without paging: 20, 30 and 40 are
            // above 15, giving 3.
            var query = new MyCloudDataEntityQuery(table.TableId) { Filters = new MyCloudDataEntityFilterCollection(table.MetaData.DataTypeLookupList) };
            query.Filters.Add(new MyCloudDataEntityFilter("points", MyCloudDataFieldDataType.Integer, 15, ComparisonOperator.Greater));
            Assert.Equal(3, db.GetQueryCount(query));
        }

        [Fact]
        public void ChangeRecords()
        {
            var db = Connected("mcd-records");
            MyCloudDataTable table = NewTable(db, "records", ("name", MyCloudDataFieldDataType.String), ("points", MyCloudDataFieldDataType.Integer),
                                              ("rate", MyCloudDataFieldDataType.Float), ("day", MyCloudDataFieldDataType.Date),
                                              ("at", MyCloudDataFieldDataType.Time), ("flag", MyCloudDataFieldDataType.Boolean),
                                              ("stamp", MyCloudDataFieldDataType.DateTime));
            MyCloudDataEntity ann = Add(table, "ann", 1);
            ann.SetValue("rate", 1.5f);
            ann.SetValue("day", new DateTime(2020, 1, 2));
            ann.SetValue("at", new TimeSpan(10, 30, 0));
            ann.SetValue("flag", true);
            // Stored as UTC but compared below with a DateTime of unspecified kind, which passes
            // because DateTime equality ignores Kind.
            ann.SetValue("stamp", new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc));
            MyCloudDataEntity bob = Add(table, "bob");
            MyCloudDataEntity cid = Add(table, "cid");
            table.SaveEntities();
            // SaveEntities gives the staged records their Ids, and the later updates rely on them.
            Assert.NotEqual(0, ann.Id);

            MyCloudDataEntity read = table.Query().Single(e => e.Id == ann.Id);
            Assert.Equal((1, 1.5f, new DateTime(2020, 1, 2), new TimeSpan(10, 30, 0), true, new DateTime(2020, 1, 2, 3, 4, 5)),
                         (read.GetValue<int>("points"), read.GetValue<float>("rate"), read.GetValue<DateTime>("day"),
                          read.GetValue<TimeSpan>("at"), read.GetValue<bool>("flag"), read.GetValue<DateTime>("stamp")));

            read.SetValue("name", "amy");
            db.UpdateEntity(read);
            // Sets points to 5 on ann and bob only, then rate to 2.5 on every record; cid's points
            // stay null and print as nothing, hence the double space.
            db.UpdateMultipleEntities(table.TableId, new[] { ann.Id, bob.Id }, new Dictionary<string, object> { { "points", 5 } });
            db.UpdateAllEntities(table.TableId, new Dictionary<string, object> { { "rate", 2.5f } });
            Assert.Equal("amy 5 2.5,bob 5 2.5,cid  2.5",
                         string.Join(",", table.Query().Select(e => e.GetValue("name") + " " + e.GetValue("points") + " " + e.GetValue("rate"))));

            read.SetValue("points", 9);
            // UpdateEntity and RemoveEntity on the table are staged until SaveEntities, while
            // DeleteEntities on the next lines acts at once.
            table.UpdateEntity(read);
            table.RemoveEntity(bob.Id);
            table.SaveEntities();
            db.DeleteEntities(table.TableId, new[] { cid.Id });
            Assert.Equal("amy 9", string.Join(",", table.Query().Select(e => e.GetValue("name") + " " + e.GetValue("points"))));
        }

        [Fact]
        public void ReadAndWriteBinaryField()
        {
            var db = Connected("mcd-blobs");
            MyCloudDataTable table = NewTable(db, "files", ("name", MyCloudDataFieldDataType.String), ("photo", MyCloudDataFieldDataType.Binary));
            MyCloudDataEntity entity = Add(table, "a");
            table.SaveEntities();
            Assert.False(table.Query().Single().GetBlobField("photo").HasData);
            // Reading an empty binary field throws, with a message naming the field and the
            // record.
            Assert.Equal($"Field photo of record {entity.Id} holds no data.",
                         Assert.Throws<MyCloudDataException>(() => db.GetBlob(table.TableId, entity.Id, "photo")).Message);

            // The bytes include 0, 13, 10 and 255, so any change to line endings or high bytes
            // during the round trip would fail the comparison.
            var bytes = new byte[] { 0, 1, 2, 13, 10, 255 };
            db.SaveBlob(table.TableId, entity.Id, "photo", new MemoryStream(bytes));
            var blob = table.Query().Single().GetBlobField("photo");
            Assert.True(blob.HasData);
            var data = new MemoryStream();
            // The blob field read back from a query carries the table, record and field needed to
            // fetch its data.
            db.GetBlob(blob.TableId, blob.EntityId, blob.FieldName).CopyTo(data);
            Assert.Equal(bytes, data.ToArray());
        }

        [Fact]
        public void ShareTable()
        {
            var db = Connected("mcd-shares");
            MyCloudDataTable table = db.CreateTable("shared");
            table.SaveShare("amy@example.com", MyCloudDataTablePermissions.ReadOnly);
            db.SaveShare(table.TableId, new MyCloudDataTableShare("ben@example.com", MyCloudDataTablePermissions.ReadWrite));
            // Permissions print as R and CRUD for read-only and read-write; the shares are sorted
            // because their order is not checked.
            Assert.Equal(new[] { "amy@example.com R", "ben@example.com CRUD" },
                         table.GetShares().Select(s => s.Email + " " + s.Permissions).OrderBy(s => s));

            table.RemoveShare("amy@example.com");
            Assert.Equal("ben@example.com", db.GetTableShares(table.TableId).Single().Email);
        }

        [Fact]
        public void ReadCurrentUser()
        {
            MyCloudDataUser user = Connected("mcd-user").GetCurrentUser();
            // The email, first name and user type returned are derived from the account name given
            // to Connected.
            Assert.Equal(("mcd-user@tabledata.example", "mcd-user", MyCloudDataUserType.Subscription), (user.Email, user.FirstName, user.UserType));
            Assert.True(user.CanUseBlobFields);
            Assert.Empty(user.Permissions);
        }

        [Fact]
        public void LookupListForField()
        {
            var db = Connected("mcd-lookup");
            MyCloudDataTable colors = NewTable(db, "colors", ("points", MyCloudDataFieldDataType.Integer), ("name", MyCloudDataFieldDataType.String));
            Add(colors, "red", 1);
            Add(colors, "blue", 2);
            colors.SaveEntities();

            MyCloudDataTable cars = db.CreateTable("cars");
            // The color field keeps the key from the lookup table's points field and displays its
            // name field.
            MyCloudDataFieldMetaData color = cars.MetaData.AddField("color", MyCloudDataFieldDataType.Integer);
            color.LookupTable = colors.TableId;
            color.LookupField = "name";
            color.LookupKeyField = "points";
            cars.SaveMetaData();

            // The lookup data pairs each key with its display value, in record order.
            Assert.Equal(new[] { new KeyValuePair<object, object>(1, "red"), new KeyValuePair<object, object>(2, "blue") },
                         cars.GetFieldLookupData("color"));
        }

        [Fact]
        public void ServiceErrorRaisesMyCloudDataException()
        {
            var db = Connected("mcd-errors");
            Assert.Equal("Table 999999 not found.", Assert.Throws<MyCloudDataException>(() => db.GetTableMetaData(999999)).Message);
            db.CreateTable("dup");
            // The duplicate check ignores case, and the message quotes the name as passed, in
            // capitals.
            Assert.Equal("A table named DUP already exists.", Assert.Throws<MyCloudDataException>(() => db.CreateTable("DUP")).Message);

            var refused = new MyCloudData();
            refused.Authenticator.SetTokens("access_token=not-issued");
            // Open accepts the bad token; the refusal comes with the first request, as a message
            // mentioning the access token.
            refused.Open();
            Assert.Contains("access token", Assert.Throws<MyCloudDataException>(() => refused.GetTables()).Message);
        }

        [Fact]
        public void SchemaWithBlankSettingsIsRead()
        {
            // Limits are read with a dot as the decimal separator whatever the machine's culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the comma is the decimal separator, so the parse would misread "1.5" if
            // it followed the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            MyCloudDataTableMetaData meta;
            try
            {
                // The _ID column is not listed as a field. The minimum is given as a string and
                // the maximum as a number, and both are parsed. A null typed field gives no
                // TypedFieldType and an empty TypedValues list, and a blank typed field on b is
                // still accepted.
                meta = new MyCloudDataMetaDataSerializer().Parse(1,
                    "[{\"column_name\":\"_ID\",\"data_type\":\"bigint\"},{\"column_name\":\"a\",\"data_type\":\"int\",\"fieldtypedfield\":null," +
                    "\"fieldtypedvalues\":null,\"fieldmin\":\"1.5\",\"fieldmax\":2.5},{\"column_name\":\"b\",\"data_type\":\"nvarchar\",\"fieldtypedfield\":\" \"}]");
            }
            finally
            {
                // Restores the culture even if Parse throws, so later tests on this thread keep
                // their own culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(new[] { "a", "b" }, meta.Fields.Select(f => f.FieldName));
            Assert.Equal(new float?[] { 1.5f, 2.5f }, new[] { meta.GetField("a").Minimum, meta.GetField("a").Maximum });
            Assert.Null(meta.GetField("a").TypedFieldType);
            Assert.Empty(meta.GetField("a").TypedValues);
        }
    }
}
