namespace Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Xml.Linq;
    using Npgsql;
    using Xunit;

    // Talks SOAP to the service that test.sh started, then reads what it wrote to the database and the mail sink.
    public class OrderStatusTests
    {
        private static readonly XNamespace Ns = "http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/";
        private const string Database = "Host=127.0.0.1;Database=promostandards;Username=promostandards;Password=promostandards";
        /// <summary>
        /// Resolved from the test binary's base directory two levels up; the file must exist when
        /// the type-error test runs, or ReadAllText throws.
        /// </summary>
        private static readonly string MailLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../run/mail.log");

        /// <summary>
        /// Eight hex digits of a new GUID; xUnit builds a new instance for each test, so every
        /// test's customer, PO and SO numbers differ from those of other tests and earlier runs.
        /// </summary>
        private readonly string key = Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void TypesAnswerTheFourteenStatusesAndLogTheCallersAddress()
        {
            string email = AddCustomer("C" + key);

            // The header carries two addresses; the log row is expected to hold only the first,
            // 203.0.113.7.
            XElement response = Types("1.0.0", email, "secret", "203.0.113.7, 10.0.0.1");

            Assert.Equal(14, response.Descendants(Ns + "Status").Count());
            Assert.Null(response.Element(Ns + "errorMessage"));
            // The order matches LastLog's SELECT: Web_Service, Logs, Parameters, CustomerEmail,
            // IP_Source.
            Assert.Equal(new object[] { "Order Status", "Success", "wsVersion: 1.0.0 | id: " + email, email, "203.0.113.7" }, LastLog());
        }

        [Fact]
        public void TypesErrorsAreAnsweredLoggedAndMailed()
        {
            string email = AddCustomer("C" + key);
            // A null Id makes Types leave the id element out entirely, so that case tests a
            // missing element, not an empty one.
            var cases = new[]
            {
                new { Version = "2.0.0", Id = email, Password = "secret", Error = "wsVersion not found" },
                new { Version = "1.0.0", Id = (string)null, Password = "secret", Error = "Account Credentials Required" },
                new { Version = "1.0.0", Id = "nobody" + email, Password = "secret", Error = "ID nobody" + email + " not found." },
                new { Version = "1.0.0", Id = email, Password = "wrong", Error = "Authentication Credentials failed" },
            };

            foreach (var c in cases)
            {
                // A null forwardedFor sends no X-Forwarded-For header.
                XElement response = Types(c.Version, c.Id, c.Password, null);

                Assert.Equal(c.Error, (string)response.Element(Ns + "errorMessage"));
                Assert.Empty(response.Descendants(Ns + "Status"));
                Assert.Equal(c.Error, LastLog()[1]);
                string mail = File.ReadAllText(MailLog);
                // Only the text after the last "MESSAGE FOLLOWS" is searched, so older mails
                // cannot satisfy the check; the trailing "<" demands that the error text end
                // there. If the marker is absent, LastIndexOf gives -1 and Substring throws.
                Assert.Contains("Message: " + c.Error + "<", mail.Substring(mail.LastIndexOf("MESSAGE FOLLOWS")));
            }
        }

        [Fact]
        public void DetailsAnswerOnlyTheCallersOrdersByQueryType()
        {
            string email = AddCustomer("C" + key);
            string po = "PO" + key;
            // Three orders belong to the caller (statuses 60, 80, 99, with different POs), and the
            // fourth belongs to another customer but reuses the caller's PO.
            AddOrder("C" + key, po, "SO1" + key, 60, new DateTime(2026, 12, 10, 8, 0, 0));
            AddOrder("C" + key, po + "b", "SO2" + key, 80, new DateTime(2026, 11, 1));
            AddOrder("C" + key, po + "c", "SO3" + key, 99, new DateTime(2026, 12, 12));
            AddOrder("D" + key, po, "SO4" + key, 10, new DateTime(2026, 12, 11));

            // Single requires exactly one detail: SO1 matches the PO, while SO4 with the same PO
            // belongs to customer D and must be left out; the "x" after the pipe matches no order.
            XElement detail = Details("1.0.0", email, "secret", 1, po + "|x", null).Descendants(Ns + "OrderStatusDetail").Single();
            // Two levels up is the OrderStatus element that carries the purchase order number.
            Assert.Equal(po, (string)detail.Parent.Parent.Element(Ns + "purchaseOrderNumber"));
            // Ship date, delivery date and explanation come from the literals in AddOrder; the
            // timestamp is the one seeded for SO1.
            Assert.Equal(new[] { "SO1" + key, "60", "In Production", "2026-12-20T00:00:00", "2026-12-22T00:00:00", "On press", "Sales", "2026-12-10T08:00:00" },
                new[] { "factoryOrderNumber", "statusID", "statusName", "expectedShipDate", "expectedDeliveryDate", "additionalExplanation", "name", "validTimestamp" }
                    .Select(name => (string)detail.Descendants(Ns + name).Single()));
            Assert.Equal("Success", LastLog()[1]);

            Assert.Equal(new[] { "SO2" + key }, FactoryOrders(Details("1.0.0", email, "secret", 2, "SO2" + key, null)));
            // Against 2026-12-05, SO1 (Dec 10) and SO3 (Dec 12) qualify and SO2 (Nov 1) does not;
            // SO4 (Dec 11) is customer D's.
            Assert.Equal(new[] { "SO1" + key, "SO3" + key }, FactoryOrders(Details("1.0.0", email, "secret", 3, null, "2026-12-05T00:00:00")));
            // Of the caller's three orders only SO1, the one with status 60, is expected back.
            Assert.Equal(new[] { "SO1" + key }, FactoryOrders(Details("1.0.0", email, "secret", 4, null, null)));
        }

        [Fact]
        public void DetailsErrorsAreAnsweredAndLogged()
        {
            string email = AddCustomer("C" + key);
            // The only order belongs to customer D, so the caller's lookup of this PO finds
            // nothing and yields the first case's error.
            AddOrder("D" + key, "PO" + key, "SO" + key, 10, new DateTime(2026, 12, 1));
            var cases = new[]
            {
                new { Version = "1.0.0", Password = "secret", Error = "Reference number not found." },
                new { Version = "2.0.0", Password = "secret", Error = "wsVersion not found." },
                new { Version = "1.0.0", Password = "wrong", Error = "Authentication Credentials failed" },
            };

            foreach (var c in cases)
            {
                XElement response = Details(c.Version, email, c.Password, 1, "PO" + key, null);

                Assert.Equal(c.Error, (string)response.Element(Ns + "errorMessage"));
                Assert.Empty(response.Descendants(Ns + "OrderStatus"));
                Assert.Equal(c.Error, LastLog()[1]);
            }
        }

        private static XElement Types(string wsVersion, string id, string password, string forwardedFor)
        {
            // The id element is left out when id is null.
            return Call("getOrderStatusTypes", new XElement(Ns + "GetOrderStatusTypesRequest",
                new XElement(Ns + "wsVersion", wsVersion), id == null ? null : new XElement(Ns + "id", id), new XElement(Ns + "password", password)), forwardedFor);
        }

        private static XElement Details(string wsVersion, string id, string password, int queryType, string referenceNumber, string statusTimeStamp)
        {
            // Unlike in Types, id is always sent; a null id gives an empty element.
            return Call("getOrderStatusDetails", new XElement(Ns + "GetOrderStatusDetailsRequest",
                new XElement(Ns + "wsVersion", wsVersion), new XElement(Ns + "id", id), new XElement(Ns + "password", password),
                new XElement(Ns + "queryType", queryType),
                referenceNumber == null ? null : new XElement(Ns + "referenceNumber", referenceNumber),
                statusTimeStamp == null ? null : new XElement(Ns + "statusTimeStamp", statusTimeStamp)), null);
        }

        /// <summary>
        /// Wraps the request in a SOAP 1.1 envelope and returns the single child of Body. WebClient
        /// throws WebException on an error status, so a fault sent with HTTP 500 surfaces as an
        /// exception, not as a returned element.
        /// </summary>
        private static XElement Call(string action, XElement request, string forwardedFor)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            using (var client = new WebClient())
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"" + action + "\"";
                if (forwardedFor != null)
                {
                    client.Headers["X-Forwarded-For"] = forwardedFor;
                }

                string answer = client.UploadString("http://127.0.0.1:8080/OrderStatus.svc", new XElement(soap + "Envelope", new XElement(soap + "Body", request)).ToString());
                return XDocument.Parse(answer).Descendants(soap + "Body").Single().Elements().Single();
            }
        }

        private static string[] FactoryOrders(XElement response)
        {
            // Sorted so that the comparisons do not depend on the order in which the service lists
            // orders.
            return response.Descendants(Ns + "factoryOrderNumber").Select(e => (string)e).OrderBy(n => n).ToArray();
        }

        private static string AddCustomer(string customerNumber)
        {
            string email = customerNumber + "@buyer.example";
            // Every customer's password is "secret", stored as a pgcrypto bcrypt hash, so the
            // database needs the pgcrypto extension.
            Execute("INSERT INTO \"tbl_Customer\" (\"Email\", \"Password\", \"CustomerNumber\") VALUES (@p0, crypt('secret', gen_salt('bf')), @p1)", email, customerNumber);
            return email;
        }

        private static void AddOrder(string customerNumber, string po, string so, int status, DateTime validTimestamp)
        {
            // The ship and delivery dates and the explanation are fixed literals that
            // DetailsAnswerOnlyTheCallersOrdersByQueryType expects back.
            Execute("INSERT INTO \"tbl_OrderStatus\" (\"CustomerNumber\", \"PurchaseOrderNumber\", \"FactoryOrderNumber\", \"StatusID\", \"ValidTimestamp\", "
                + "\"ExpectedShipDate\", \"ExpectedDeliveryDate\", \"AdditionalExplanation\") VALUES (@p0, @p1, @p2, @p3, @p4, '2026-12-20', '2026-12-22', 'On press')",
                customerNumber, po, so, status, validTimestamp);
        }

        private static object[] LastLog()
        {
            using (var connection = new NpgsqlConnection(Database))
            {
                connection.Open();
                // The newest row by id, which is the row written by the most recent call.
                using (var reader = new NpgsqlCommand("SELECT \"Web_Service\", \"Logs\", \"Parameters\", \"CustomerEmail\", \"IP_Source\" FROM \"tbl_zLogs\" ORDER BY \"id\" DESC LIMIT 1", connection).ExecuteReader())
                {
                    reader.Read();
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    return row;
                }
            }
        }

        private static void Execute(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(Database))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    // The names p0, p1 and so on match the @p0 and @p1 placeholders in the SQL, in
                    // argument order.
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }

                command.ExecuteNonQuery();
            }
        }
    }
}
