/*
 * Listens for incoming SMS broadcasts. When the first message part starts with a fixed dynamic-key
 * prefix, it stores the text of all parts in globalVar.strToken for the app to read. Other
 * messages leave strToken unchanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Telephony;
using Android.Util;
using Java.Lang;

namespace DralaLix.Droid.Class
{
    [BroadcastReceiver(Enabled = true, Label = "SMS Receiver", Exported = true, Permission = "android.permission.BROADCAST_SMS")]
    [IntentFilter(new[] { "android.provider.Telephony.SMS_RECEIVED" })]
    public class smsBroadcastReceiver : BroadcastReceiver
    {
        const string Tag = "SMSBroadcastReceiver";
        const string IntentAction = "android.provider.Telephony.SMS_RECEIVED";
        private bool blEnviarMsj;

        public override void OnReceive(Context context, Intent intent)
        {

            Log.Info(Tag, "Intent received: " + intent.Action);

            // The intent filter already limits delivery to this action; the check also drops any
            // other intent sent to the receiver directly.
            if (intent.Action != IntentAction)
            {
                return;
            }
            var messages = Telephony.Sms.Intents.GetMessagesFromIntent(intent);
            StringBuilder body = new StringBuilder();
            // The flag is taken from the first part, where a long message begins. The body
            // joins every part with a "Body: " prefix.
            for (int i = 0; i < messages.Length; i++)
            {
                body.Append(string.Format("Body: {0}", messages[i].MessageBody));
                blEnviarMsj = messages[0].MessageBody.StartsWith("MELDAVIA informa: Su clave dinamica", StringComparison.CurrentCulture);
            }

            if (blEnviarMsj == true)
            {
                // The stored text keeps the prefixes. Two parts A and B are stored as Body: ABody:
                // B, so readers must extract the key from that form.
                globalVar.strToken = body.ToString();
            }

        }
    }
}
