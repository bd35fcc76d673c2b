/*
 * Plain data holders for requests and responses: each class is a set of auto-properties with no
 * logic, and most carry a UUIDref string next to an integer id. Amounts, dates, counts and phone
 * numbers are all kept as strings, so parsing and formatting stay with the code that fills or
 * reads them. Only UserDetectResponse fixes its JSON names with JsonProperty; the other classes
 * serialize under their PascalCase property names.
 */
using Newtonsoft.Json;

namespace DralaLix.Droid.Models
{
    /// <summary>
    /// UserName and HashApp travel as plain strings; nothing here hashes or checks them.
    /// </summary>
    public class LoginHome
    {
        public int IdLoginHome { get; set; }
        public string UserName { get; set; }
        public string HashApp { get; set; }
        public string PublicIP { get; set; }
        public string UUIDref { get; set; }
    }
    public class PayWithData
    {
        public int IdPayWithData { get; set; }
        public string IdUserEmisor { get; set; }
        public string CelNumberUserEmisor { get; set; }
        public string CelNumberUserReceptor { get; set; }
        public string IdUserReceptor { get; set; }
        /// <summary>
        /// The amount is text in whatever form the caller wrote; no numeric check happens in this
        /// class.
        /// </summary>
        public string AmountSend { get; set; }
        public string IPcelEmisor { get; set; }
        public string AccountEmisor { get; set; }
        public string AccountReceptor { get; set; }
        public string DescripTrans { get; set; }
        public string KeyToken { get; set; }
        public string UUIDref { get; set; }
    }
    public class AmountClient
    {
        public int IdAmountClient { get; set; }
        public string IdClient { get; set; }
        public string UUIDref { get; set; }
    }
    public class FrequentPayRequest
    {
        public int IdFrequentPayRequest { get; set; }
        public string IdClient { get; set; }
        public string CellNumberFromClient { get; set; }
        public string NameFromClient { get; set; }
        public string IdFromClient { get; set; }
        public string CodBankFromClient { get; set; }
        public string TypeAmnount { get; set; }
        public string UUIDref { get; set; }
    }
    public class StatusSessionRequest
    {
        public int IdStatusSession { get; set; }
        public string HashSession { get; set; }
        public string UUIDref { get; set; }
    }
    /// <summary>
    /// The three Response classes each wrap one string, so a status or list comes back as a single
    /// value, not as a typed collection.
    /// </summary>
    public class StatusSessionResponse
    {
        public string StatusSessionOut { get; set; }
    }
    
    public class ListBanksRequest
    {
        public int IdListBanks { get; set; }
        public string UUIDref { get; set; }
    }
    public class ListBanksResponse
    {
        public string StreamListBanks { get; set; }
    }
    public class ListCellsRequest
    {
        public int IdTypeCell { get; set; }
        public string TypeCell { get; set; }
        public string DescripType { get; set; }
        public string UUIDref { get; set; }
    }
    public class ListCellsResponse
    {
        public string StreamListCells { get; set; }
    }
    public class ListCedsRequest
    {
        public int IdTypeCed { get; set; }
        public string TypeCed { get; set; }
        public string DescripType { get; set; }
        public string UUIDref { get; set; }
    }
    /// <summary>
    /// Parameters has the same shape as the List...Request classes: an int id, a code string, a
    /// description and UUIDref.
    /// </summary>
    public class Parameters
    {
        public int IdParameter { get; set; }
        public string Parameter { get; set; }
        public string Descrip { get; set; }
        public string UUIDref { get; set; }
    }
    public class ListRifRequest
    {
        public int IdTypeRif { get; set; }
        public string TypeRif { get; set; }
        public string DescripType { get; set; }
        public string UUIDref { get; set; }
    }
    
    public class ListFrequentPay
    {
        public int IdFrequentPay { get; set; }
        public string IdClient { get; set; }
        public string UUIDref { get; set; }
    }
    public class Conditions
    {
        public int IdCondition { get; set; }
        public string IdClient { get; set; }
        public string Status { get; set; }
        public string UUIDref { get; set; }
    }
    /// <summary>
    /// Dates and the row count are strings; their format is set by whoever builds the request and
    /// is not checked by the model.
    /// </summary>
    public class QueryTransRequest
    {
        public int IdQueryTrans { get; set; }
        public string IdClient { get; set; }
        public string QueryType { get; set; }
        public string CantRowTrans { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public string TransType { get; set; }
        public string TransService { get; set; }
        public string DescripType { get; set; }
        public string UUIDref { get; set; }
    }
    public class Favorites
    {
        public int IdModelFavorite { get; set; }
        public string BankFavorite { get; set; }
        public string CellFavorite { get; set; }
        public string IdClient { get; set; }
        public string AccountType { get; set; }
        public string NameFavorite { get; set; }
        public string IdFavorite { get; set; }
        public string UUIDref { get; set; }
    }
    public class DynamicKey
    {
        public int IdDynamicKey { get; set; }
        public string IdUserTo { get; set; }
        public string CellUserTo { get; set; }
        public string UUIDref { get; set; }
    }
    public class DetectIDModel
    {
        public string UserDetectID { get; set; }
        public string ChannelID { get; set; }
        public string OTPcode { get; set; }
        public string UUIDref { get; set; }
        public string Purpose { get; set; }
    }
    /// <summary>
    /// The only class with explicit JSON names: the attributes pin camelCase keys, so serializing
    /// gives e.g. "postCode" rather than "PostCode".
    /// </summary>
    public class UserDetectResponse
    {
        #region Mandatory fields


        [JsonProperty("postCode")]
        public string PostCode { get; set; }

        [JsonProperty("postDescription")]
        public string PostDescription { get; set; }

        /// <summary>
        /// Bool and string members keep their defaults (false, null) when the JSON leaves the key
        /// out.
        /// </summary>
        [JsonProperty("postIsServiceActive")]
        public bool PostIsServiceActive { get; set; }

        [JsonProperty("postMailSendException")]
        public bool PostMailSendException { get; set; }

        [JsonProperty("postSmsSendException")]
        public bool PostSmsSendException { get; set; }

        [JsonProperty("postSmsLongException")]
        public bool PostSmsLongException { get; set; }

        [JsonProperty("postMailAccount")]
        public string PostMailAccount { get; set; }

        [JsonProperty("postClientStatus")]
        public string PostClientStatus { get; set; }

        /// <summary>
        /// The JSON key is "postClientChannelMail" while the property is PostClientChannel; code
        /// uses the property name, the payload uses the key.
        /// </summary>
        [JsonProperty("postClientChannelMail")]
        public string[] PostClientChannel { get; set; }

        /// <summary>
        /// An absent key leaves this array null, not empty.
        /// </summary>
        [JsonProperty("postClientChannelMailStatus")]
        public string[] PostClientChannelMailStatus { get; set; }
        #endregion
    }
}
