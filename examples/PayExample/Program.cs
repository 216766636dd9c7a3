namespace PayExample
{
    using System;
    using Pay;

    public static class Program
    {
        // Arguments: the order id and the amount.
        public static void Main(string[] args)
        {
            CytebexNextPay pay = new CytebexNextPay();
            pay.ApiKey = "example-api-key";
            pay.Callback = "http://127.0.0.1:8085/callback";
            // args[1] is the amount and args[0] the order id. Missing arguments throw
            // IndexOutOfRangeException, and text that is not a number throws FormatException.
            pay.Amount = long.Parse(args[1]);
            pay.NextPay = "http://127.0.0.1:8085/pay/";
            pay.Start += delegate
            {
                Console.WriteLine("Start");
            };
            pay.End += delegate
            {
                Console.WriteLine("End");
            };
            CytebexNextPay.Result result = pay.Run(long.Parse(args[0]));
            Console.WriteLine("Run: " + result.Code + " " + result.Message + " TransID: " + pay.TransID);
            // No payment step comes between Run and OkPay, so this reports whatever state the
            // gateway holds for the trans id at this moment.
            result = pay.OkPay();
            Console.WriteLine("OkPay: " + result.Code + " " + result.Message);
        }
    }
}
