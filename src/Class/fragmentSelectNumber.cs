/*
 * Implements the second step of the contact picker. DialogSelectNumber lists the phone numbers of
 * the contact whose id is in globalVar.getIdListContact, with globalVar.getNombListContact as the
 * title. It reads the numbers from globalVar.dictPhoneContacts, which contactosResult fills. A tap
 * stores the number in globalVar.getNumberListContact, raises onNumberSelectComplete with it and
 * dismisses the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Views;
using Android.Graphics.Drawables;

namespace DralaLix.Droid.Class
{
    public class fragmentSelectNumber
    {
        public class DialogEventFragment : EventArgs
        {
            private string myNumberSelect;

            public string NumberSelect
            {
                get
                {
                    return myNumberSelect;
                }
                set
                {
                    myNumberSelect = value;
                }
            }

            public DialogEventFragment(string numberSelect)
            {
                NumberSelect = numberSelect;
            }

            [Obsolete]
            public class DialogSelectNumber : DialogFragment
            {
                Dictionary<string, ArrayList> dictNumberContacts = new Dictionary<string, ArrayList>();
                List<string> mItems = new List<string>();
                ArrayAdapter adapter;

                /// <summary>
                /// Invoked without a null check, so a subscriber must be attached before the user
                /// taps a number.
                /// </summary>
                public event EventHandler<fragmentSelectNumber.DialogEventFragment> onNumberSelectComplete;

                [Obsolete]
                public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
                {
                    
                    Dialog.SetTitle(globalVar.getNombListContact);
                    View view = inflater.Inflate(Resource.Layout.dialogfragment_selectnumber, container, false);
                    ListView listaNumeros = view.FindViewById<ListView>(Resource.Id.listaNumeroContactos);

                    dictNumberContacts = globalVar.dictPhoneContacts;

                    // The indexer throws if the id is not a key, so a contact row must have been
                    // clicked after the contacts were loaded.
                    ArrayList getList = dictNumberContacts[globalVar.getIdListContact];

                    // Each entry is cast to string as it is read; contactosResult stores only
                    // phone number strings.
                    foreach (string number in getList)                {
                        mItems.Add(number);
                    }

                    // mItems keeps the contact's phone order, so an item position maps straight
                    // back to it.
                    adapter = new ArrayAdapter(Activity, Resource.Layout.listview_selectcontact, mItems);
                    listaNumeros.Adapter = adapter;   
                    listaNumeros.ItemClick += listaNumeros_ItemClick;

                    return view;
                }


                void listaNumeros_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
                {
                    // e.Position indexes mItems because the adapter was built from that same list.
                    globalVar.getNumberListContact = mItems[e.Position].ToString();
                    onNumberSelectComplete(this, new fragmentSelectNumber.DialogEventFragment(globalVar.getNumberListContact));
                    this.Dismiss();
                }
            }
        }
    }
}
