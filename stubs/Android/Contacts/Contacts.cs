// Stand-in of Xamarin.Contacts (Xamarin.Mobile): the phone's address book, read from the phone's contacts file.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;
using Android.StandIn;

namespace Xamarin.Contacts
{
    public class AddressBook : IEnumerable<Contact>
    {
        /// <summary>
        /// The context is ignored in this stub. Xamarin.Mobile reads the device's own contacts
        /// through it.
        /// </summary>
        public AddressBook(Context context) { }

        public bool PreferContactAggregation { get; set; }

        /// <summary>The contacts file is a JSON array of {"Id", "DisplayName", "Phones": ["number", ...]}.</summary>
        public IEnumerator<Contact> GetEnumerator()
        {
            var ruta = Android.StandIn.Phone.Actual?.RutaContactos;
            if (ruta == null || !File.Exists(ruta))
            {
                return Enumerable.Empty<Contact>().GetEnumerator();
            }
            using var doc = JsonDocument.Parse(File.ReadAllText(ruta));
            return doc.RootElement.EnumerateArray().Select(e => new Contact
            {
                Id = e.GetProperty("Id").GetString(),
                DisplayName = e.GetProperty("DisplayName").GetString(),
                Phones = e.GetProperty("Phones").EnumerateArray().Select(n => new Phone { Number = n.GetString() }).ToList(),
            }).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Contact
    {
        public string Id { get; internal set; }

        public string DisplayName { get; internal set; }

        public IEnumerable<Phone> Phones { get; internal set; }
    }

    public class Phone
    {
        public string Number { get; internal set; }
    }

    public class Account { }
}
