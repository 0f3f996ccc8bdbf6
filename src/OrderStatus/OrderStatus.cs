/*
 * Answers the two order status service operations. Each call checks the version string, looks up
 * the caller by email in the customer context and verifies the password with BCrypt before doing
 * any other work. The details call then runs the order status stored procedure scoped to the
 * caller's customer number and turns each returned row into a response entry, while the types call
 * returns a fixed list of status codes. Failures inside each call's main block are caught and
 * copied into the response's error message, and for the types call they are also mailed as an HTML
 * report. Both calls then write one log row through the main context and dispose both contexts, so
 * the log write must come before disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using OrderStatus.App_Data;

namespace OrderStatus
{
    /// <summary>
    /// Both operations dispose the two context fields below before returning, so an instance serves
    /// only one call; a second call on the same object would reach disposed contexts.
    /// </summary>
    public class OrderStatus : PromoStandards.InventoryService.Contract.v1.OrderStatusService
    {
        /// <summary>
        /// Main context, used for the stored procedure and for writing the log row in InsertLogs.
        /// </summary>
        private PromoStandardEntities db = new PromoStandardEntities();
        /// <summary>
        /// Customer context, used only to find the caller's account by email.
        /// </summary>
        private CustomerHandler customerDb = new CustomerHandler();

        /// <summary>
        /// Validates version and credentials, queries orders for the caller's customer number and
        /// builds the response; on failure the response holds only errorMessage, since
        /// OrderStatusArray is assigned only after every row is converted.
        /// </summary>
        public PromoStandards.InventoryService.Contract.v1.getOrderStatusDetailsResponse1 getOrderStatusDetails(PromoStandards.InventoryService.Contract.v1.getOrderStatusDetailsRequest1 request)
        {
            PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponse response = 
                new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponse();

            PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatus[] orderStatusObj;
            PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetail[] orderStatusDetailObj;

            // A single contact entry, created once and shared by reference across every detail
            // built in the loop.
            PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailRespondTo[] respondToObj =
                new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailRespondTo[1];

            // Stays null until the email lookup runs; every path that reaches customerInfo[0] has
            // passed the non-empty check first.
            List<App_Data.tbl_Customer> customerInfo = null;

            // Summary of the request for the log row and the error mail; the password is left out,
            // and a null field formats as an empty string.
            string param = String.Format("wsVersion: {0} | id: {1} | Reference Number: {2} | QueryType: {3} | TimeStamp: {4}",
                         request.GetOrderStatusDetailsRequest.wsVersion, request.GetOrderStatusDetailsRequest.id,
               request.GetOrderStatusDetailsRequest.referenceNumber, request.GetOrderStatusDetailsRequest.queryType,
               request.GetOrderStatusDetailsRequest.statusTimeStamp);

            // Outcome text stored in the log row; it stays "Success" unless the catch block
            // replaces it.
            string logs = "Success";

            try
            {
                //Request used Version other than 1.0.0. This webservices currently only supports 1.0.0
                if (request.GetOrderStatusDetailsRequest.wsVersion != "1.0.0")
                {
                    response.errorMessage = "wsVersion not found.";
                    throw new Exception(response.errorMessage);
                }

                // Authenticate if the Username has an account on this webservice
                if (request.GetOrderStatusDetailsRequest.id != null)
                {
                    customerInfo = customerDb.tbl_Customer.Where(c => c.Email == request.GetOrderStatusDetailsRequest.id).ToList();
                    // No account with this email gives a not-found error; otherwise only the first
                    // matching row is used, and a missing password is checked as an empty string
                    // against that row's stored BCrypt hash.
                    if (customerInfo.Count == 0)
                    {
                        response.errorMessage = "ID " + request.GetOrderStatusDetailsRequest.id + " not found.";
                        throw new Exception(response.errorMessage);
                    }
                    else if (!BCrypt.Net.BCrypt.Verify(request.GetOrderStatusDetailsRequest.password ?? "", customerInfo[0].Password))
                    {
                        response.errorMessage = "Authentication Credentials failed";
                        throw new Exception(response.errorMessage);
                    }
                }
                else
                {
                    // A request without an id is refused before any database lookup.
                    response.errorMessage = "Account Credentials Required";
                    throw new Exception(response.errorMessage);
                }

                // A missing reference number is replaced by "0" and sent to the procedure as that
                // text.
                if (request.GetOrderStatusDetailsRequest.referenceNumber == null)
                {
                    request.GetOrderStatusDetailsRequest.referenceNumber = "0";
                }

                // A missing timestamp becomes the server's local current time; param is already
                // built, so the log keeps the caller's original value.
                if (request.GetOrderStatusDetailsRequest.statusTimeStamp == null)
                {
                    request.GetOrderStatusDetailsRequest.statusTimeStamp = DateTime.Now;
                }

                List<usp_OrderStatus_Result> physicalOrders;
                var customerNumber = "";
                var referenceNumber = "";
                // When a pipe is present only the text before the first one is used: "PO1001|X"
                // sends "PO1001", while "PO1001" with no pipe is sent unchanged.
                var referenceNumberParts =  request.GetOrderStatusDetailsRequest.referenceNumber.Split('|');
                if(referenceNumberParts.Length > 1){
                    referenceNumber = referenceNumberParts[0];
                }
                else{
                    referenceNumber = request.GetOrderStatusDetailsRequest.referenceNumber;
                }
                // The query is scoped by the authenticated account's customer number, not by any
                // value the caller supplies.
                customerNumber = customerInfo[0].CustomerNumber;
                

                // queryType is a plain int in the request, so it always reaches the procedure as a
                // value; ToList reads every row before the contexts are disposed.
                physicalOrders = db.usp_OrderStatus(referenceNumber, request.GetOrderStatusDetailsRequest.queryType, request.GetOrderStatusDetailsRequest.statusTimeStamp, customerNumber).ToList();

                // Zero rows is reported as an error, so a successful response always carries at
                // least one entry.
                if (physicalOrders.Count == 0)
                {
                    response.errorMessage = "Reference number not found.";
                    throw new Exception(response.errorMessage);
                }
                // Index shared by the two arrays below, both sized to the row count, so row i
                // fills slot i of each.
                int orderStatusListCount = 0;
                orderStatusDetailObj = new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetail[physicalOrders.Count];
                orderStatusObj = new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatus[physicalOrders.Count];
                // Fixed sales contact attached to every detail in the response.
                respondToObj[0] = new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailRespondTo()
                {
                    name = "Sales",
                    emailAddress = "sales@vendor.example",
                    phoneNumber = "N/A"
                };
                // Rows are not grouped by purchase order: three rows for the same order produce
                // three OrderStatus entries, each holding one detail.
                foreach (var items in physicalOrders)
                {
                    // Known status codes map to the matching enum member and name; any other code,
                    // or a null StatusID, which equals none of them, falls through to Item99 and
                    // "Cancelled", so 50 gives Item99. Both date Specified flags are set, so the
                    // date elements are always written and appear as nil when the row has no date,
                    // while responseRequired is left out of the XML.
                    orderStatusDetailObj[orderStatusListCount] = new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetail()
                    {
                        factoryOrderNumber = items.FactoryOrderNumber,
                        statusID = items.StatusID == 10 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item10 :
                        items.StatusID == 11 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item11 :
                        items.StatusID == 20 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item20 :
                        items.StatusID == 30 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item30 :
                        items.StatusID == 40 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item40 :
                        items.StatusID == 41 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item41 :
                        items.StatusID == 42 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item42 :
                        items.StatusID == 43 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item43 :
                        items.StatusID == 44 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item44 :
                        items.StatusID == 60 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item60 :
                        items.StatusID == 70 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item70 :
                        items.StatusID == 75 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item75 :
                        items.StatusID == 80 ? PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item80 :
                        PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID.Item99,
                        statusName = items.StatusID == 10 ? "Order Received" :
                        items.StatusID == 11 ? "Order Entry Hold" :
                        items.StatusID == 20 ? "Order Confirmed" :
                        items.StatusID == 30 ? "Pre-Production" :
                        items.StatusID == 40 ? "General Hold" :
                        items.StatusID == 41 ? "Credit Hold" :
                        items.StatusID == 42 ? "Proof Hold" :
                        items.StatusID == 43 ? "Art Hold" :
                        items.StatusID == 44 ? "Back Order Hold" :
                        items.StatusID == 60 ? "In Production" :
                        items.StatusID == 70 ? "In Storage" :
                        items.StatusID == 75 ? "Partial Shipment" :
                        items.StatusID == 80 ? "Complete" :
                        "Cancelled",
                        expectedShipDate = items.ExpectedShipDate,
                        expectedShipDateSpecified = true,
                        expectedDeliveryDate = items.ExpectedDeliveryDate,
                        expectedDeliveryDateSpecified = true,
                        ResponseToArray = respondToObj,
                        additionalExplanation = items.AdditionalExplanation,
                        responseRequiredSpecified = false,
                        validTimestamp = items.ValidTimestamp.Value
                    };
                    // Each entry carries the row's purchase order number and wraps the one detail
                    // built just above.
                    orderStatusObj[orderStatusListCount] = new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatus()
                    {
                        purchaseOrderNumber = items.PurchaseOrderNumber,
                        OrderStatusDetailArray = new PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetail[]
                        {
                            orderStatusDetailObj[orderStatusListCount]
                        }
                    };
                    orderStatusListCount += 1;
                }
                // Assigned only after every row converts; an exception inside the loop leaves the
                // array unset.
                response.OrderStatusArray = orderStatusObj;
            }
            catch (Exception ex)
            {
                // Errors thrown by the checks above have already set errorMessage, so their text
                // is kept; any other exception, such as a database failure, supplies its own
                // message.
                response.errorMessage = response.errorMessage ?? ex.Message;
                // With logs still at "Success", the log row takes the exception's message, which
                // for the checks above equals errorMessage.
                if (logs.ToLower() == "success")
                {
                    logs = ex.Message;
                }
                else
                {
                    logs = response.errorMessage;
                }
            }

            PromoStandards.InventoryService.Contract.v1.getOrderStatusDetailsResponse1 response1 =
                            new PromoStandards.InventoryService.Contract.v1.getOrderStatusDetailsResponse1(response);

            // Logging goes through db, so it must run before the contexts are disposed; the id is
            // stored as the caller email even when no account matched.
            InsertLogs("Order Status", logs, param, request.GetOrderStatusDetailsRequest.id);
            db.Dispose();
            customerDb.Dispose();

            return response1;
        }

        /// <summary>
        /// Applies the same version and credential checks as getOrderStatusDetails, then returns a
        /// fixed list of status codes and names; a failure here also sends an error report by mail.
        /// </summary>
        public PromoStandards.InventoryService.Contract.v1.getOrderStatusTypesResponse1 getOrderStatusTypes(PromoStandards.InventoryService.Contract.v1.getOrderStatusTypesRequest1 request)
        {
            PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponse response =
                new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponse();

            // Filled only after the checks pass, so a failed call returns an empty StatusArray
            // rather than none.
            List<PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus> statusArray =
                   new List<PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus>();

            List<App_Data.tbl_Customer> customerInfo = null;
           
            string param = String.Format("wsVersion: {0} | id: {1}", request.GetOrderStatusTypesRequest.wsVersion, request.GetOrderStatusTypesRequest.id);
            
            string logs = "Success";

            try
            {
                //Request used Version other than 1.0.0. This webservices currently only supports 1.0.0
                if (request.GetOrderStatusTypesRequest.wsVersion != "1.0.0")
                {
                    response.errorMessage = "wsVersion not found";
                    throw new Exception(response.errorMessage);
                }

                // Authenticate if the Username has an account on this webservice
                if (request.GetOrderStatusTypesRequest.id != null)
                {
                    customerInfo = customerDb.tbl_Customer.Where(c => c.Email == request.GetOrderStatusTypesRequest.id).ToList();
                    if (customerInfo.Count == 0)
                    {
                        response.errorMessage = "ID " + request.GetOrderStatusTypesRequest.id + " not found.";
                        throw new Exception(response.errorMessage);
                    }
                    else if (!BCrypt.Net.BCrypt.Verify(request.GetOrderStatusTypesRequest.password ?? "", customerInfo[0].Password))
                    {
                        response.errorMessage = "Authentication Credentials failed";
                        throw new Exception(response.errorMessage);
                    }
                }
                else
                {
                    response.errorMessage = "Account Credentials Required";
                    throw new Exception(response.errorMessage);
                }

                // Fourteen fixed entries, the same codes that getOrderStatusDetails maps; nothing
                // here reads the database.
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 10,
                    name = "Order Received"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 11,
                    name = "Order Entry Hold"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 20,
                    name = "Order Confirmed"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 30,
                    name = "Pre-Production"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 40,
                    name = "General Hold"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 41,
                    name = "Credit Hold"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 42,
                    name = "Proof Hold"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 43,
                    name = "Art Hold"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 44,
                    name = "Back Order Hold"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 60,
                    name = "In Production"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 70,
                    name = "In Storage"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 75,
                    name = "Partial Shipment"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 80,
                    name = "Complete"
                });
                statusArray.Add(new PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus()
                {
                    id = 99,
                    name = "Canceled"
                });
            }
            catch (Exception ex)
            {
                // Same error-message and log-text handling as in getOrderStatusDetails.
                response.errorMessage = response.errorMessage ?? ex.Message;
                if (logs.ToLower() == "success")
                {
                    logs = ex.Message;
                }
                else
                {
                    logs = response.errorMessage;
                }

                try
                {
                    // Sent synchronously, so the response waits until the mail server accepts or
                    // refuses the report.
                    SendErrors(ex, param);
                }
                catch (SmtpException)
                {
                    // The call is still answered and logged when the report can't be mailed.
                }
            }

            // Runs on both paths: the full list on success, an empty array when the checks fail.
            response.StatusArray = statusArray.ToArray();

            // Logged under the same operation name as the details call, so rows for the two
            // operations share one Web_Service value.
            InsertLogs("Order Status", logs, param, request.GetOrderStatusTypesRequest.id);
            db.Dispose();
            customerDb.Dispose();

            PromoStandards.InventoryService.Contract.v1.getOrderStatusTypesResponse1 response1 = new PromoStandards.InventoryService.Contract.v1.getOrderStatusTypesResponse1(response);

            return response1;

        }

        /// <summary>
        /// Returns the client address for the log row: the first entry of the X-Forwarded-For
        /// header when present, otherwise the connection's remote address. It reads
        /// HttpContext.Current, so it needs an ASP.NET request in progress.
        /// </summary>
        protected string GetIPAddress()
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            string ipAddress = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

            if (!string.IsNullOrEmpty(ipAddress))
            {
                // The header may list several comma-separated hops; a value of "A, B" yields "A",
                // returned without trimming.
                string[] addresses = ipAddress.Split(',');
                if (addresses.Length != 0)
                {
                    return addresses[0];
                }
            }

            return context.Request.ServerVariables["REMOTE_ADDR"];
        }

        /// <summary>
        /// Mails an HTML report of the exception and the request summary to fixed recipients; the
        /// parameterless SmtpClient takes its host and credentials from the application's mail
        /// settings, and Send throws SmtpException when delivery fails.
        /// </summary>
        public void SendErrors(Exception ex, string param)
        {
            string msgBody = "";

            MailMessage mail = new MailMessage();

            mail.From = new MailAddress("admin@supplier.example", "WebApi Master");
            mail.To.Add("admin@supplier.example");
            mail.CC.Add("ops@supplier.example");

            mail.Subject = "Web Api Error Report";

            mail.IsBodyHtml = true;
            msgBody +=
             "<div style='font-size:11px'>";
            // The time is the server's local time in the current culture's default format.
            msgBody +=
                 "<div>Time: " + DateTime.Now.ToString() + "</div> <br/>";
            msgBody +=
                 "<div><p>API: Order Status</p></div>";
            msgBody +=
                 "<div><p>Parameters: " + param + "</p></div> <br/>";
            msgBody +=
                 "<div><p>Message: " + ex.Message + "</p>" +
                 "<p>Source: " + ex.Source + "</p>" +
                 "<p>TargetSite: " + ex.TargetSite + "</p></div> <br/>";
            msgBody +=
                 "<div><p>Stack Trace: " + ex.StackTrace + "</p></div> <br/>";
            // The inner exception is concatenated through its ToString, so its type, message and
            // stack trace appear; a null inner exception adds nothing.
            msgBody +=
                 "<div><p>Inner Exception: " + ex.InnerException + "</p></div> <br/>";
            msgBody += "</div>";

            mail.Body = msgBody;

            // The using blocks dispose the message and the client after sending, including when
            // Send throws.
            using (mail)
            using (SmtpClient smtp = new SmtpClient())
            {
                // Network delivery sends through the configured SMTP host rather than a pickup
                // directory.
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;

                smtp.Send(mail);
            }
        }

        /// <summary>
        /// Adds one row to the log table through db and saves it immediately; db must not be
        /// disposed yet when this runs.
        /// </summary>
        public void InsertLogs(string webservice, string logs, string param, string email)
        {
            var promoLogs = db.Set<tbl_zLogs>();
            // Date_Created uses the server's local time, and IP_Source comes from GetIPAddress,
            // which needs the current request.
            promoLogs.Add(new tbl_zLogs
            {
                Web_Service = webservice,
                Logs = logs,
                Parameters = param,
                CustomerEmail = email,
                IP_Source = GetIPAddress(),
                Date_Created = DateTime.Now
            });

            // The row is written in its own save; a failure here is outside the callers' try
            // blocks and leaves the call without a logged outcome.
            db.SaveChanges();
        }
    }
}
