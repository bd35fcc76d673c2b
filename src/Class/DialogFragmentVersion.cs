/*
 * Shows a dialog built from the dialogfragment_version layout, in a window without a title bar.
 * Its accept button only dismisses it. NewInstance attaches the given bundle as arguments and,
 * unlike DialogFragmentExisteFre, leaves the dialog cancelable.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace DralaLix.Droid.Class
{
    public class DialogFragmentVersion : DialogFragment
    {
        public static DialogFragmentVersion NewInstance(Bundle bundle)
        {
            DialogFragmentVersion fragment = new DialogFragmentVersion();
            fragment.Arguments = bundle;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            View view = inflater.Inflate(Resource.Layout.dialogfragment_version, container, false);
            var btnAceptar = view.FindViewById<Button>(Resource.Id.btnAceptar);
            // The layout supplies the text of these views; this method writes none of it.
            var tvTitulo = view.FindViewById<TextView>(Resource.Id.tvTitle);
            var tvVersion1 = view.FindViewById<TextView>(Resource.Id.tvVersion1);
            var tvVersion2 = view.FindViewById<TextView>(Resource.Id.tvVersion2);
            var tvVersion3 = view.FindViewById<TextView>(Resource.Id.tvVersion3);
            var tvVersion4 = view.FindViewById<TextView>(Resource.Id.tvVersion4);

            btnAceptar.Click += delegate {
                Dismiss();
            };

            return view;
        }

    }
}
