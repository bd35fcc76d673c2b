// Stand-in of the bank's back end: the request bodies the app sends (its Models/SharedModels.cs shapes).
namespace Server
{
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

    public class Vacio
    {
    }
}
