namespace Tests
{
    using NextPayGateway;
    using Pay;
    using Xunit;

    public class PayTests
    {
        /// <summary>
        /// Static, so a single listener serves every test. It listens on the port of the client's
        /// configured endpoint, which makes the client's requests reach it.
        /// </summary>
        private static readonly Gateway gateway = new Gateway(new Pay.NextPay.ApplicationClient().Endpoint.Address.Uri.Port);

        /// <summary>
        /// xUnit creates a new class instance for each test, so this counts only the current test's
        /// Start events.
        /// </summary>
        private int starts;

        private CytebexNextPay NewPayment(long amount)
        {
            CytebexNextPay pay = new CytebexNextPay();
            pay.ApiKey = "key";
            pay.Callback = "http://127.0.0.1/callback";
            pay.Amount = amount;
            pay.NextPay = "http://127.0.0.1/pay/";
            // The "none" marker lets a refused Run show that it left TransID untouched.
            pay.TransID = "none";
            pay.Start += delegate
            {
                this.starts++;
            };
            return pay;
        }

        [Fact]
        public void IsErrorMapsCodes()
        {
            CytebexNextPay pay = new CytebexNextPay();
            Assert.Equal("عملیات موفق بود", pay.IsError(0));
            Assert.Equal("37 -تراکنش موجود نیست", pay.IsError(-37));
            // Unknown codes, whether negative like -47 or positive like 5, give the same fallback
            // text.
            Assert.Equal("خطای نامعلوم", pay.IsError(-47));
            Assert.Equal("خطای نامعلوم", pay.IsError(5));
        }

        [Fact]
        public void RunKeepsTheIssuedToken()
        {
            CytebexNextPay pay = this.NewPayment(1000);
            pay.Run(77);
            // Tokens is keyed by trans id, so this lookup checks that Run stored the issued id in
            // TransID. It also checks that the order id and amount were sent as decimal strings.
            Token token = gateway.Tokens[pay.TransID];
            Assert.Equal("77", token.OrderId);
            Assert.Equal("1000", token.Amount);
            Assert.Equal(1, this.starts);
        }

        [Fact]
        public void RunRefusedByTheGateway()
        {
            CytebexNextPay pay = this.NewPayment(50);
            CytebexNextPay.Result result = pay.Run(78);
            Assert.Equal(1, result.Code);
            Assert.Equal("amount is under 100", result.Message);
            Assert.Equal("none", pay.TransID);
            Assert.Equal(0, this.starts);
        }

        [Fact]
        public void OkPayAnswersUnpaidThenPaid()
        {
            CytebexNextPay pay = this.NewPayment(1000);
            pay.Run(79);
            CytebexNextPay.Result result = pay.OkPay();
            // An unpaid token makes the gateway answer -1, which is expected as Code 1 with the
            // text of IsError(-1). After MarkPaid the gateway answers 0, expected as Code 0 with
            // an empty message.
            Assert.Equal(1, result.Code);
            Assert.Equal(pay.IsError(-1), result.Message);
            gateway.MarkPaid(pay.TransID);
            result = pay.OkPay();
            Assert.Equal(0, result.Code);
            Assert.Equal("", result.Message);
        }
    }
}
