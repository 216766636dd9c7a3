// Stand-in for the NextPay payment gateway, a billing server that can't be had here: answers the
// SOAP operations TokenGenerator and PaymentVerification on 127.0.0.1 at the port given as its
// argument. Every token stays unpaid; only a test's own call of MarkPaid pays one.
namespace NextPayGateway
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Xml.Linq;

    public class Token
    {
        public string ApiKey;

        public string OrderId;

        public string Amount;

        public bool Paid { get; internal set; }
    }

    public class Gateway
    {
        public readonly Dictionary<string, Token> Tokens = new Dictionary<string, Token>();

        private readonly HttpListener listener = new HttpListener();

        public Gateway(int port)
        {
            this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            this.listener.Start();
            this.listener.BeginGetContext(this.Answer, null);
        }

        public static void Main(string[] args)
        {
            new Gateway(int.Parse(args[0]));
            Console.WriteLine("NextPay stand-in listening on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void MarkPaid(string transId)
        {
            this.Tokens[transId].Paid = true;
        }

        private void Answer(IAsyncResult asyncResult)
        {
            HttpListenerContext context = this.listener.EndGetContext(asyncResult);
            this.listener.BeginGetContext(this.Answer, null);
            XElement body = XDocument.Load(context.Request.InputStream).Root.Elements().Last().Elements().First();
            string name = body.Name.LocalName;
            string apiKey = Field(body, "api_key");
            string amount = Field(body, "amount");
            string result;
            lock (this.Tokens)
            {
                result = name == "TokenGenerator" ? this.Generate(apiKey, Field(body, "order_id"), amount) : this.Verify(apiKey, amount, Field(body, "trans_id"));
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
            {
                writer.Write("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><{0}Response xmlns=\"http://tempuri.org/\"><{0}Result>{1}</{0}Result></{0}Response></s:Body></s:Envelope>", name, result);
            }
        }

        private string Generate(string apiKey, string orderId, string amount)
        {
            long value;
            string refusal = apiKey == "" ? "-20|api_key is empty" : orderId == "" ? "-36|order_id is empty" : amount == "" ? "-22|amount is empty" : !long.TryParse(amount, out value) ? "-24|amount is not a number" : value < 100 ? "-30|amount is under 100" : null;
            if (refusal != null)
            {
                string[] parts = refusal.Split('|');
                return Code(parts[0]) + new XElement("message", parts[1]);
            }
            string transId = Guid.NewGuid().ToString();
            Token token = new Token();
            token.ApiKey = apiKey;
            token.OrderId = orderId;
            token.Amount = amount;
            this.Tokens[transId] = token;
            return Code("-1") + new XElement("trans_id", transId);
        }

        private string Verify(string apiKey, string amount, string transId)
        {
            Token token;
            if (!this.Tokens.TryGetValue(transId, out token))
            {
                return Code("-37");
            }
            return Code(token.ApiKey != apiKey ? "-33" : token.Amount != amount ? "-24" : token.Paid ? "0" : "-1");
        }

        private static string Code(string code)
        {
            return "<code>" + code + "</code>";
        }

        private static string Field(XElement body, string name)
        {
            return (string)body.Elements().FirstOrDefault(element => element.Name.LocalName == name) ?? "";
        }
    }
}
