/*
 * Implements a two-step contact picker. DialogSelectContact lists the names from
 * globalVar.dictNombContacts, sorted by name, with a live search box. A row click, handled in
 * adapterContactos, stores the chosen name and id in globalVar and sets globalVar.chekContacto. A
 * one-second timer in the dialog polls that flag and opens DialogSelectNumber for the chosen
 * contact. When a number is picked, the dialog relays it as onIdSelectComplete and closes.
 * ImageManager caches drawables loaded from app assets, and HolderContacto keeps a row's views in
 * the row's tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Text;
using System.Timers;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;

namespace DralaLix.Droid.Class
{
    public class fragmentSelectContact
    {
        public class DialogEventFragment : EventArgs
        {
            private string myIdSelect;

            public string IdSelect
            {
                get
                {
                    return myIdSelect;
                }
                set
                {
                    myIdSelect = value;
                }
            }

            /// <summary>
            /// IdSelect carries whatever value is handed in; Fragment_OnNumberSelectComplete passes
            /// the picked phone number here, not the contact id.
            /// </summary>
            public DialogEventFragment(string idSelect)
            {
                IdSelect = idSelect;
            }

            [Obsolete]
            public class DialogSelectContact : DialogFragment
            {
                /// <summary>
                /// OnCreateView replaces this dictionary with the shared one from globalVar.
                /// </summary>
                Dictionary<string, string> dictNameContacts = new Dictionary<string, string>();
                private adapterContactos adapterColumnasContactos;
                private ListView listaContactos;
                /// <summary>
                /// This full sorted list is never filtered in place; each search builds a new list
                /// from it, so clearing the box shows every contact again.
                /// </summary>
                private List<columnasContact> lsContacts = new List<columnasContact>();
                /// <summary>
                /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
                /// </summary>
                System.Timers.Timer tmCheck = new System.Timers.Timer();

                /// <summary>
                /// The handler invokes this directly, so a subscriber must be attached before the
                /// user picks a number.
                /// </summary>
                public event EventHandler<fragmentSelectContact.DialogEventFragment> onIdSelectComplete;

                [Obsolete]
                public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
                {
                    Dialog.SetTitle("Lista de Contacto");
                    View view = inflater.Inflate(Resource.Layout.dialogfragment_selectcontact, container, false);
                    EditText edtBusqueda = view.FindViewById<EditText>(Resource.Id.edtBusqueda);
                    listaContactos = view.FindViewById<ListView>(Resource.Id.listaContactos);
                    dictNameContacts = globalVar.dictNombContacts;

                    tmCheck.Interval = 1000;
                    tmCheck.Elapsed += new ElapsedEventHandler(tmCheck_Elapsed);

                    edtBusqueda.TextChanged += InputSearchOnTextChanged;

                    // Only Enter on key-down hides the keyboard and consumes the key; every other
                    // key passes through to the EditText.
                    edtBusqueda.KeyPress += (object sender, View.KeyEventArgs e) =>
                    {
                        e.Handled = false;
                        if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                        {
                            InputMethodManager inputManager = (InputMethodManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.InputMethodService);
                            inputManager.HideSoftInputFromWindow(edtBusqueda.WindowToken, 0);
                            e.Handled = true;
                        }
                    };

                    // The flag is cleared before polling starts, so a selection left from an
                    // earlier opening does not open the number dialog immediately.
                    globalVar.chekContacto = false;

                    lsContacts.Clear();
                    // Sorting uses the default string comparer on the names. For example, Bea,
                    // carlos and Ana become Ana, Bea, carlos.
                    foreach (KeyValuePair<string, string> item in dictNameContacts.OrderBy(key => key.Value))
                    {
                        lsContacts.Add(new columnasContact
                        {
                            nombContact = item.Value,
                            keyContact = item.Key

                        });
                    }

                    adapterColumnasContactos = new adapterContactos(Activity, lsContacts);
                    listaContactos.Adapter = adapterColumnasContactos;
                    // Polling starts only after the adapter is set, so a click can be seen from
                    // the first tick.
                    tmCheck.Start();
                    return view;
                }

                /// <summary>
                /// Every keystroke keeps the contacts whose name holds the typed text, in any case,
                /// in the list's order. The new adapter uses the application context, not the
                /// Activity.
                /// </summary>
                private void InputSearchOnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
                {
                    string texto = string.Concat(e.Text);
                    // An empty search matches everyone, since every string contains the empty
                    // string. Typing "an" keeps both Ana and Juan.
                    List<columnasContact> FilteredList = lsContacts.Where(o => o.nombContact.Contains(texto, StringComparison.CurrentCultureIgnoreCase)).ToList();
                    adapterColumnasContactos = new adapterContactos(Android.App.Application.Context, FilteredList);
                    listaContactos.Adapter = adapterColumnasContactos;

                    Activity.RunOnUiThread(() =>
                    {
                        adapterColumnasContactos.NotifyDataSetChanged();
                    });

                }

                private void Fragment_OnNumberSelectComplete(object sender, fragmentSelectNumber.DialogEventFragment e)
                {
                    // The number is kept in globalVar as well as passed in the event, so code that
                    // reads either sees it.
                    globalVar.getNumberListContact = e.NumberSelect;
                    onIdSelectComplete(this, new fragmentSelectContact.DialogEventFragment(globalVar.getNumberListContact));
                    this.Dismiss();
                }

                public void selectItemList()
                {
                    var ft = FragmentManager.BeginTransaction();
                    // The number dialog reads globalVar.getIdListContact, which the adapter's row
                    // click sets before chekContacto becomes true.
                    var fragment = new fragmentSelectNumber.DialogEventFragment.DialogSelectNumber();
                    fragment.Show(ft, "dialog");
                    // Subscribing right after Show is enough, because the handler is needed only
                    // when the user taps a number.
                    fragment.onNumberSelectComplete += Fragment_OnNumberSelectComplete;
                }

                /// <summary>
                /// The timer is stopped while the dialog opens and the flag is cleared, so one
                /// click opens only one dialog. Polling then resumes until this dialog closes.
                /// </summary>
                protected void tmCheck_Elapsed(object sender, ElapsedEventArgs e)
                {
                    if (globalVar.chekContacto == true)
                    {
                        tmCheck.Stop();                       
                        selectItemList();
                        globalVar.chekContacto = false;
                        tmCheck.Start();
                    }
                }

                public override void OnDismiss(IDialogInterface dialog)
                {
                    // Stopping and disposing the timer here ends polling, so no number dialog
                    // opens after this dialog closes.
                    tmCheck.Stop();
                    tmCheck.Dispose();
                    base.OnDismiss(dialog);
                }
            }
        }
    }

    public class adapterContactos : BaseAdapter<columnasContact>
    {
        /// <summary>
        /// This list may be the full list or a filtered copy. Both hold the same columnasContact
        /// objects, so a row's selection flag survives filtering.
        /// </summary>
        readonly IList<columnasContact> _items;
        readonly Context _context;

        /// <summary>
        /// Holds the radio button of the last clicked row, so that it can be unchecked when another
        /// row is clicked.
        /// </summary>
        private RadioButton selected;

        /// <summary>
        /// Holds the last clicked position as text; it is compared with each row's position when
        /// the row is drawn.
        /// </summary>
        string getPosicion = "";

        public adapterContactos(Context context, IList<columnasContact> items)
        {
            _items = items;
            _context = context;
        }

        public override columnasContact this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            columnasContact item = _items[position];
            View rowView = convertView;
            // A fresh holder is used only for a newly inflated row. For a recycled row it is
            // replaced by the holder kept in the row's tag.
            HolderContacto holder = new HolderContacto();
            columnasContact item2 = _items[position];

            if (rowView == null)
            {
                LayoutInflater inflater = LayoutInflater.FromContext(_context);
                rowView = inflater.Inflate(Resource.Layout.listitem_selectcontact, parent, false);
                rowView.Tag = holder;
            }
            else
            {
                holder = (HolderContacto)rowView.Tag;
            }

            // The views are looked up and filled again on every call, new or recycled, so a row
            // always shows the data of its current position.
            holder.imvContacto = rowView.FindViewById<ImageView>(Resource.Id.imvFotoContact);
            holder.tvNombContacto = rowView.FindViewById<TextView>(Resource.Id.tvNombContacto);
            holder.tvNombContacto.Text = item.nombContact;
            holder.radioSeleccion = rowView.FindViewById<RadioButton>(Resource.Id.rbContact);
            holder.radioSeleccion.Checked = item.seleccionContact;
            holder.tvKeyContacto = rowView.FindViewById<TextView>(Resource.Id.tvKeyContacto);
            holder.tvKeyContacto.Text = item.keyContact;

			// A click stores the row's name and id in globalVar and raises chekContacto, which the
			// contact dialog's timer picks up to open the number list.
			rowView.Click += (a, d) =>
			{
				if (selected != null)
				{
                    selected.Checked = false;
                    item.seleccionContact = false;
                    globalVar.chekContacto = false;
                }               
                
                holder.radioSeleccion.Checked = true;
                item.seleccionContact = true;
                globalVar.getNombListContact = item.nombContact;
                globalVar.getIdListContact = item.keyContact;
                globalVar.chekContacto = true;

                selected = holder.radioSeleccion;
                getPosicion = position.ToString();

            };

            // The radio is unchecked when the radio has no click listener of its own and this row
            // is not the last clicked position.
            if (holder.radioSeleccion.HasOnClickListeners == false && 
            getPosicion != position.ToString())
            {
                holder.radioSeleccion.Checked = false;
            }

            return rowView;

        }

    }

	public static class ImageManager
	{
        /// <summary>
        /// This cache is static and keyed by asset path, so entries persist for the life of the
        /// process; nothing here removes them.
        /// </summary>
        static Dictionary<string, Drawable> cache = new Dictionary<string, Drawable>();

		public static Drawable Get(Context context, string url)
		{
			if (!cache.ContainsKey(url))
			{
				// The first request for a path opens and decodes the asset. Later requests for
				// that path return the same Drawable instance.
				var drawable = Drawable.CreateFromStream(context.Assets.Open(url), null);
				cache.Add(url, drawable);
			}
            return cache[url];
		}
	}

    /// <summary>
    /// The holder derives from Java.Lang.Object so that it can be stored in View.Tag.
    /// </summary>
    public class HolderContacto : Java.Lang.Object
    {
        public ImageView imvContacto { get; set; }
        public RadioButton radioSeleccion { get; set; }
        public TextView tvNombContacto { get; set; }
        public TextView tvKeyContacto { get; set; }
    }
}
