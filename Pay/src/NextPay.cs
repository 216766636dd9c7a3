/*
 * Declares a WCF client for two SOAP operations. TokenGenerator sends the key, order id, amount
 * and callback, and gets back a code, message and trans_id. PaymentVerification sends the key,
 * order id, amount and trans_id, and gets back only a code. Every field travels as a string, and
 * ApplicationClient passes each call unchanged to its channel.
 */
namespace Pay.NextPay
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [ServiceContract]
    public interface Application
    {
        [OperationContract]
        TokenGeneratorResponse TokenGenerator(TokenGenerator request);

        [OperationContract]
        PaymentVerificationResponse PaymentVerification(PaymentVerification request);
    }

    /// <summary>
    /// A message contract is wrapped by default. The body therefore holds one element named after
    /// this class, with these fields as its children.
    /// </summary>
    [MessageContract]
    public class TokenGenerator
    {
        [MessageBodyMember]
        public string api_key;

        [MessageBodyMember]
        public string order_id;

        [MessageBodyMember]
        public string amount;

        [MessageBodyMember]
        public string callback_uri;
    }

    [MessageContract]
    public class TokenGeneratorResponse
    {
        [MessageBodyMember]
        public TokenResult TokenGeneratorResult;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class TokenResult
    {
        [DataMember]
        public string code;

        [DataMember]
        public string message;

        [DataMember]
        public string trans_id;
    }

    [MessageContract]
    public class PaymentVerification
    {
        [MessageBodyMember]
        public string api_key;

        [MessageBodyMember]
        public string order_id;

        [MessageBodyMember]
        public string amount;

        [MessageBodyMember]
        public string trans_id;
    }

    [MessageContract]
    public class PaymentVerificationResponse
    {
        [MessageBodyMember]
        public VerificationResult PaymentVerificationResult;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class VerificationResult
    {
        [DataMember]
        public string code;
    }

    /// <summary>
    /// The parameterless ClientBase constructor takes its endpoint address and binding from the
    /// application's configuration.
    /// </summary>
    public class ApplicationClient : ClientBase<Application>, Application
    {
        public TokenGeneratorResponse TokenGenerator(TokenGenerator request)
        {
            return this.Channel.TokenGenerator(request);
        }

        public PaymentVerificationResponse PaymentVerification(PaymentVerification request)
        {
            return this.Channel.PaymentVerification(request);
        }
    }
}
