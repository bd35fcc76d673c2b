// Stand-in of Android.Telephony and Android.Provider.Telephony (Mono.Android): the SMS messages a broadcast carries.
using Android.Content;

namespace Android.Telephony
{
    public class SmsMessage : Java.Lang.Object
    {
        internal SmsMessage(string desde, string texto)
        {
            OriginatingAddress = desde;
            MessageBody = texto;
        }

        public string OriginatingAddress { get; }

        public string MessageBody { get; }
    }
}

namespace Android.Provider
{
    public static class Telephony
    {
        public static class Sms
        {
            public static class Intents
            {
                /// <summary>
                /// Casts the pdus extra straight to SmsMessage objects; Android decodes raw PDU
                /// bytes from it.
                /// </summary>
                public static Android.Telephony.SmsMessage[] GetMessagesFromIntent(Intent intent)
                    => intent.Extras.TryGetValue("pdus", out var pdus) ? (Android.Telephony.SmsMessage[])pdus : new Android.Telephony.SmsMessage[0];
            }
        }
    }
}
