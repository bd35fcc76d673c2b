// Stand-in of AndroidHUD: its progress overlay is printed on the phone.
using Android.Content;
using Android.StandIn;

namespace AndroidHUD
{
    public enum MaskType
    {
        None = 1,
        Clear = 2,
        Black = 3,
    }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
            => Phone.Actual?.Anotar("hud: " + status);

        public void Dismiss(Context context = null) => Phone.Actual?.Anotar("hud dismissed");
    }
}
