/*
 * Checks the shared helpers entirely in memory, with no server: how RequestParameters builds
 * url-encoded and multipart bodies, how JsonComponentUtil converts a data contract to JSON and
 * back with and without dropping nulls, and how RegionUtils looks up countries and time zones.
 * Every check compares an exact string, so any change in percent-encoding, member order, CRLF line
 * endings or null handling in those helpers makes a test fail.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using BRIRENEX.Cloud;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;
using Xunit;

namespace BRIRENEX.Tests
{
    public class CoreUtilitiesTests
    {
        /// <summary>
        /// Carries one string, one StringList and one string array under lower-case JSON names, so
        /// that lists of both kinds, and nulls inside arrays, go through the converter.
        /// </summary>
        [DataContract]
        public class Sample
        {
            [DataMember(Name = "name")]
            public string Name { get; set; }

            [DataMember(Name = "note")]
            public string Note { get; set; }

            [DataMember(Name = "tags")]
            public StringList Tags { get; set; }

            [DataMember(Name = "zone")]
            public string[] Zone { get; set; }
        }

        static string Read(Stream stream)
        {
            // Rewinds first so that the whole body is read, wherever the helper left the stream's
            // position.
            stream.Position = 0;
            return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
        }

        [Fact]
        public void BuildFormBodyAndSignUrl()
        {
            var parameters = new RequestParameters { { "name", "a b&c" }, { "city", "Zürich" } };

            // Spaces become %20 rather than +, an & inside a value becomes %26, and ü is sent as
            // its two UTF-8 bytes %C3%BC; the pairs keep the order they were added in.
            Assert.Equal("name=a%20b%26c&city=Z%C3%BCrich", parameters.Text);
            Assert.Equal(parameters.Text, Read(parameters.Stream));
            Assert.Equal("https://example.com/api?name=a%20b%26c&city=Z%C3%BCrich", parameters.SignUrl("https://example.com/api"));
            // The address already ends with a query and the separator, so the pairs are expected
            // straight after it, joined by ";", with no second '?'.
            Assert.Equal("https://example.com/api?x=1;name=a%20b%26c;city=Z%C3%BCrich", parameters.SignUrl("https://example.com/api?x=1;", ";"));
        }

        [Fact]
        public void BuildMultipartBody()
        {
            var parameters = new RequestParameters();
            parameters["title"] = "Hi";
            parameters.AddStream("file", "notes.txt", new MemoryStream(Encoding.UTF8.GetBytes("hello")));

            string body = Read(parameters.Stream);

            // The boundary is read only after the body is built, so the expectation uses whatever
            // value was generated.
            string b = parameters.Boundary;
            Assert.Equal("multipart/form-data; boundary=" + b, parameters.ContentType);
            // A plain field part carries only Content-Disposition; the file part adds its filename
            // and a Content-Type taken from the .txt extension; the closing boundary ends with
            // "--" and a CRLF.
            Assert.Equal("--" + b + "\r\nContent-Disposition: form-data; name=\"title\"\r\n\r\nHi\r\n" +
                         "--" + b + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"notes.txt\"\r\n" +
                         "Content-Type: text/plain\r\n\r\nhello\r\n--" + b + "--\r\n", body);
        }

        [Fact]
        public void MultipartPartHeaders()
        {
            // A fixed boundary lets the whole expected body be written out as a literal.
            var parameters = new RequestParameters { Boundary = "B" };
            // A given content type is written instead of the one from the extension.
            parameters.AddStream("a", "a.txt", new MemoryStream(Encoding.UTF8.GetBytes("1")), "application/json");
            // Text after the boundary is a header line, not part of the body.
            parameters.AddStream("b", "b.png", new MemoryStream(Encoding.UTF8.GetBytes("2")), "", null, "X-Extra: yes");
            // A header string replaces the Content-Disposition and Content-Type lines.
            parameters.AddStream("c", "", new MemoryStream(Encoding.UTF8.GetBytes("3")), "", headerString: "Content-Type: text/csv\r\n");

            // Part b was given an empty content type, so image/png comes from the .png extension,
            // and the extra header line follows it.
            Assert.Equal("--B\r\nContent-Disposition: form-data; name=\"a\"; filename=\"a.txt\"\r\nContent-Type: application/json\r\n\r\n1\r\n" +
                         "--B\r\nContent-Disposition: form-data; name=\"b\"; filename=\"b.png\"\r\nContent-Type: image/png\r\nX-Extra: yes\r\n\r\n2\r\n" +
                         "--B\r\nContent-Type: text/csv\r\n\r\n3\r\n--B--\r\n", Read(parameters.Stream));
        }

        [Fact]
        public void Rfc2396EncodingUrlEncodesValues()
        {
            // In this mode <, > and the space are all expected to be percent-encoded.
            var parameters = new RequestParameters(UrlEncodingType.Rfc2396) { { "q", "a&b <c>" } };

            Assert.Equal("q=a%26b%20%3Cc%3E", parameters.Text);
        }

        [Fact]
        public void ConvertDataContractToJsonAndBack()
        {
            var sample = new Sample { Name = "x", Tags = new StringList { "a", "b" } };

            string json = JsonComponentUtil.GetJsonFrom(sample);
            Sample back = json.LoadFromJson<Sample>();

            // Note and zone are null, so by default they are left out; the remaining keys keep
            // their declared order.
            Assert.Equal("{\"name\":\"x\",\"tags\":[\"a\",\"b\"]}", json);
            Assert.Equal("x", back.Name);
            Assert.Null(back.Note);
            Assert.Equal(new[] { "a", "b" }, back.Tags);
        }

        [Fact]
        public void JsonNullsAreStrippedOnlyWhenAsked()
        {
            var sample = new Sample { Note = "n", Zone = new string[] { null, null } };

            // The default drops null members and also null array entries, which leaves "zone" as
            // an empty array; justContent: false keeps every member and every null.
            Assert.Equal("{\"note\":\"n\",\"zone\":[]}", JsonComponentUtil.GetJsonFrom(sample));
            Assert.Equal("{\"name\":null,\"note\":\"n\",\"tags\":null,\"zone\":[null,null]}",
                JsonComponentUtil.GetJsonFrom<Sample>(sample, justContent: false));
            Assert.Equal("{}", JsonComponentUtil.GetJsonFrom(new Sample()));
        }

        [Fact]
        public void LookUpCountriesAndTimeZones()
        {
            // Lookups by name, by alpha-2 code, by alpha-3 code and by enum value all reach the
            // same country records.
            Assert.Equal("SG", RegionUtils.CountryNames["Singapore"].Iso3166Alpha2);
            Assert.Equal("Tajikistan", RegionUtils.Iso3166Alpha3["TJK"].CountryName);
            Assert.Equal("DEU", RegionUtils.Iso3166Alpha2["DE"].Iso3166Alpha3);
            Assert.Equal("JP", RegionUtils.CountriesEnum[CountriesEnum.Japan].Iso3166Alpha2);
            Assert.Equal(CountriesEnum.Singapore, RegionUtils.Iso3166Alpha2["SG"].EnumOf);

            Assert.Equal("GMT Standard Time", RegionUtils.OlsonTimeZToWindows("Europe/London"));
            Assert.Equal("Asia/Tokyo", RegionUtils.WindowsToOlsonTimeZ("Tokyo Standard Time"));
            // For Hawaiian Standard Time, the name expected back is America/Adak.
            Assert.Equal("America/Adak", RegionUtils.WindowsToOlsonTimeZ("Hawaiian Standard Time"));
            // An unknown Olson name is expected to give an empty string rather than throw.
            Assert.Equal("", RegionUtils.OlsonTimeZToWindows("Nowhere/Else"));
        }
    }
}
