/*
 * Loads the device address book into two dictionaries keyed by contact id, one of display names
 * and one of phone numbers. It publishes them in globalVar for the contact and number picker
 * dialogs. asyncContactos runs that load off the UI thread behind a progress dialog. It then
 * passes the outcome as text to the PagoActivity that started it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Telephony;
using Xamarin.Contacts;
using Android.Widget;
using System.Collections;
using Android.Graphics.Drawables;

namespace DralaLix.Droid.Class
{
    public class contactosResult
    {
        private Dictionary<string, string> dictNameContacts = new Dictionary<string, string>();
        private Dictionary<string, ArrayList> dictPhoneContact = new Dictionary<string, ArrayList>();

        /// <summary>
        /// Returns true only when at least one contact was read. On an empty book or an exception
        /// it returns false, and the globalVar dictionaries are not reassigned.
        /// </summary>
        public bool getContacts()
        {
            bool result = false;

            try {
                
                globalVar.getNumberListContact = "";
                dictNameContacts.Clear();
                dictPhoneContact.Clear();

                var book = new Xamarin.Contacts.AddressBook(Application.Context)
                {
                    PreferContactAggregation = true
                };

                foreach (var contact in book)
                {
                    
                    // Dictionary.Add throws on a repeated contact id; the catch turns that into a
                    // false result.
                    dictNameContacts.Add(contact.Id, contact.DisplayName);

                    ArrayList getNumber = new ArrayList();

                    foreach (Phone phone in contact.Phones)
                    {
                        getNumber.Add(phone.Number);                    
                    }

                    // A contact with no phones still gets an empty list, so both dictionaries
                    // always hold the same keys.
                    dictPhoneContact.Add(contact.Id, getNumber);

                }

                if(dictNameContacts.Count != 0 && dictPhoneContact.Count != 0)
                {
                    globalVar.dictNombContacts = dictNameContacts;
                    globalVar.dictPhoneContacts = dictPhoneContact;
                    result = true;
                }
            }
            catch (Exception ax)
            {
                string exMsg = ax.Message;
                result = false;
            }

            return result;

        }

    }

    public class asyncContactos : AsyncTask
    {
        ProgressDialog _progressDialog;
        contactosResult _contactosResult;
        Context _context;

        public asyncContactos(Context context, contactosResult contactosResult)
        {
            _context = context;
            _contactosResult = contactosResult;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            _progressDialog = ProgressDialog.Show(_context, "", "Obteniendo lista de contactos...");
            
        }


        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // The bool is wrapped as a Java object; OnPostExecute reads it back as the text "True"
            // or "False".
            return _contactosResult.getContacts();

        }

        /// <summary>
        /// This runs on the UI thread. The context must be a PagoActivity, or the cast throws.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            ((PagoActivity)_context).resultGetContacts(Convert.ToString(result));
            _progressDialog.Hide();
        }
    }

    /// <summary>
    /// Row model for the contact picker; seleccionContact carries a row's radio state between
    /// redraws.
    /// </summary>
    public class columnasContact
    {
        public string keyContact { get; set; }
        public string nombContact { get; set; }
        public bool seleccionContact { get; set; }
        public int indiceContact { get; set; }
        public string iconoContact { get; set; }
    }

}
