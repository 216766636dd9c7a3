/*
 * Runs a NextPay payment through a SOAP-style ApplicationClient in two steps on one instance. Run
 * requests a token for the configured amount, records the returned transaction id and opens the
 * payment page. OkPay later verifies that same transaction. OkPay reuses the OrderID, TransID and
 * Amount left on the instance by Run, so Run must come first and those properties must not change
 * between the calls. Both methods report through a Result rather than throwing, and IsError turns
 * numeric gateway codes into Persian messages.
 */
namespace Pay
{
    using SoheilStar;
    using System;
    using System.Diagnostics;

    public class CytebexNextPay
    {
        /// <summary>
        /// Raised by Run only after the gateway accepts the token request, just before the payment
        /// page is launched.
        /// </summary>
        public event StartTrans Start;

        /// <summary>
        /// Raised after the page is launched and the client is closed. It is not raised when the
        /// token request fails or throws.
        /// </summary>
        public event EndTrans End;

        /// <summary>
        /// Maps a NextPay status code to a Persian message by comparing against each known value in
        /// turn. 0 means success, and the known failures are negative. Any other value, such as -47
        /// or a positive number, falls through to the generic unknown-error text.
        /// </summary>
        public string IsError(long ID)
        {
            if (ID == 0L)
            {
                return "عملیات موفق بود";
            }
            if (ID == -1L)
            {
                return "1 -تراکنش در وضعیت آماده برای ارسال به بانک است";
            }
            if (ID == -2L)
            {
                return "2 -تراکنش به بانک ارسال شده و درحال پرداخت توسط خریدار است";
            }
            if (ID == -3L)
            {
                return "3 -هنوز پاسخی در خصوص نتیجه تراکنش از بانک دریافت نشده است";
            }
            if (ID == -4L)
            {
                return "4 -تراکنش توسط پرداخت کننده کنسل شده است";
            }
            if (ID == -20L)
            {
                return "20 -کلید مجوزدهی ) key_api ) ارسال نشده است )یا مقدار پارامتر مورد نظر خالی است(";
            }
            if (ID == -21L)
            {
                return "21 -شماره تراکنش ) id_trans ) ارسال نشده یا خالی ارسال شده است";
            }
            if (ID == -22L)
            {
                return "22 -مبلغ ) amount ) ارسال نشده است";
            }
            if (ID == -23L)
            {
                return "23 -مسیر بازگشت ) uri_callback ) ارسال نشده است";
            }
            if (ID == -24L)
            {
                return "24 -مقدار عددی مبلغ صحیح نیست";
            }
            if (ID == -25L)
            {
                return "25 -شماره تراکنش )id_trans )دوباره ارسال شده یا قابل پرداخت نیست";
            }
            if (ID == -26L)
            {
                return "26 -شماره تراکنش ) id_trans ) ارسال نشده است";
            }
            if (ID == -30L)
            {
                return "30 -مبلغ کمتر از 100 تومان است";
            }
            if (ID == -32L)
            {
                return "32 -ساختار مسیر بازگشت صحیح نیست";
            }
            if (ID == -33L)
            {
                return "33 -کلید مجوزدهی ) key_api ) صحیح نیست";
            }
            if (ID == -34L)
            {
                return "34 -شماره ترا کنش )id_trans )صحیح نیست";
            }
            if (ID == -35L)
            {
                return "35 -نوع کلید مجوزدهی )مانند لینک، مستقیم و ...( صحیح نیست";
            }
            if (ID == -36L)
            {
                return "36 -شماره سفارش ) id_order ) ارسال نشده یا بیش از 32 کاراکتر است";
            }
            if (ID == -37L)
            {
                return "37 -تراکنش موجود نیست";
            }
            if (ID == -38L)
            {
                return "38 -شماره توکن یافت نشد";
            }
            if (ID == -39L)
            {
                return "39 -کلید مجوزدهی یافت نشد";
            }
            if (ID == -40L)
            {
                return "40 -کلید مجوزدهی مسدود شده است";
            }
            if (ID == -41L)
            {
                return "41 -پارامتر های ارسالی از طرف بانک صحیح نیست";
            }
            if (ID == -42L)
            {
                return "42 -سیستم پرداخت در نکست پی دچار مشکل شده است";
            }
            if (ID == -43L)
            {
                return "43 -درگاه پرداختی برای انجام روال بانکی یافت نشده است";
            }
            if (ID == -44L)
            {
                return "44 -بانک عامل پاسخگو نبوده است";
            }
            if (ID == -45L)
            {
                return "45 -سیستم پرداخت در نکست پی غیر فعال شده است";
            }
            if (ID == -46L)
            {
                return "46 -درخواست ارسالی اشتباه است یا در نکست پی تعریف نشده است";
            }
            if (ID == -48L)
            {
                return "48 -نرخ کمیسیون تعیین نشده است";
            }
            if (ID == -49L)
            {
                return "49 -تراکنش یکبار انجام شده و دوباره قابل انجام نیست";
            }
            if (ID == -50L)
            {
                return "50 -حساب کاربری یافت نشد";
            }
            if (ID == -51L)
            {
                return "51 -کاربری در سیستم یافت نشد";
            }
            // Reached for every code not matched above.
            return "خطای نامعلوم";
        }

        /// <summary>
        /// Asks the gateway for a token for FID and the configured Amount, ApiKey and Callback. On
        /// acceptance it opens the payment page and returns a Result with Code 0. It does not wait
        /// for the payer, so a Code of 0 only means the page was opened; OkPay confirms the
        /// payment.
        /// </summary>
        public Result Run(long FID)
        {
            Result result = new Result();
            Pay.NextPay.ApplicationClient client = null;
            try
            {
                // Overwrites OrderID so that OkPay later sends the same order id that was used
                // here.
                this.OrderID = FID.ToString();
                client = new Pay.NextPay.ApplicationClient();
                Pay.NextPay.TokenGenerator request = new Pay.NextPay.TokenGenerator();
                request.amount = this.Amount.ToString();
                request.api_key = this.ApiKey;
                request.order_id = this.OrderID;
                request.callback_uri = this.Callback;
                Pay.NextPay.TokenGeneratorResponse response = client.TokenGenerator(request);
                // For token generation the gateway signals acceptance with "-1", not "0".
                if (response.TokenGeneratorResult.code == "-1")
                {
                    // Kept on the instance because both the page URL and OkPay's verification
                    // request need it.
                    this.TransID = response.TokenGeneratorResult.trans_id;
                    StartTrans start = this.Start;
                    if (start != null)
                    {
                        start();
                    }
                    // Plain concatenation with no separator added. A NextPay prefix P and a
                    // TransID "abc" give P followed directly by "abc", so the prefix must already
                    // end the way the gateway expects.
                    string url = this.NextPay + this.TransID;
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = url;
                    // Hands the URL to the operating system to open and returns without waiting
                    // for the launched process.
                    Process.Start(info);
                    client.Close();
                    EndTrans end = this.End;
                    if (end != null)
                    {
                        end();
                    }
                }
                else
                {
                    // Code 1 means the gateway refused the request. Here the gateway's own message
                    // text is used, not IsError.
                    result.Code = 1;
                    result.Message = response.TokenGeneratorResult.message;
                    client.Close();
                }
            }
            catch (Exception exception)
            {
                // Code 2 means a local or transport exception. Aborting the client releases it
                // when it may be in a faulted state.
                result.Code = 2;
                result.Message = exception.Message;
                if (client != null)
                {
                    client.Abort();
                }
            }
            return result;
        }

        /// <summary>
        /// Verifies the transaction started by Run using the stored ApiKey, OrderID, Amount and
        /// TransID. Any code other than "0" becomes Code 1, with the message looked up through
        /// IsError.
        /// </summary>
        public Result OkPay()
        {
            Result result = new Result();
            Pay.NextPay.ApplicationClient client = null;
            try
            {
                Pay.NextPay.PaymentVerification request = new Pay.NextPay.PaymentVerification();
                client = new Pay.NextPay.ApplicationClient();
                request.api_key = this.ApiKey;
                request.order_id = this.OrderID;
                request.amount = this.Amount.ToString();
                request.trans_id = this.TransID;
                Pay.NextPay.PaymentVerificationResponse response = client.PaymentVerification(request);
                if (response.PaymentVerificationResult.code != "0")
                {
                    result.Code = 1;
                    result.Message = this.IsError(response.PaymentVerificationResult.code.ToInt64());
                }
                // The client is closed when the call returns. If an exception is thrown, the catch
                // block aborts it.
                client.Close();
            }
            catch (Exception exception)
            {
                result.Code = 2;
                result.Message = exception.Message;
                if (client != null)
                {
                    client.Abort();
                }
            }
            return result;
        }

        public string ApiKey { get; set; }

        public string Callback { get; set; }

        public string OrderID { get; set; }

        public string TransID { get; set; }

        /// <summary>
        /// Sent as its decimal string in both requests, so it must hold the same value for Run and
        /// for OkPay.
        /// </summary>
        public long Amount { get; set; }

        /// <summary>
        /// URL prefix that the transaction id is appended to in order to form the payment page
        /// address.
        /// </summary>
        public string NextPay { get; set; }

        /// <summary>
        /// Outcome of Run or OkPay. A new instance starts as success with an empty message.
        /// </summary>
        public class Result
        {
            public Result()
            {
                this.Code = 0;
                this.Message = "";
            }

            /// <summary>
            /// 0 means success, 1 means the gateway returned an error code, and 2 means an
            /// exception was caught.
            /// </summary>
            public byte Code { get; set; }

            public string Message { get; set; }
        }
    }
}
