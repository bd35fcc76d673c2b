/*
 * Feeds a list view from a list of columnas: Count and the indexer read that list directly, and
 * GetView fills one listitem_consulta row per position with the item's three texts. A row's child
 * views are found once, when it is inflated, and kept in a HolderConsulta on the row's Tag. When
 * Android passes the row in again for reuse, the holder is taken back from the Tag, so the fields
 * need no new lookups.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace DralaLix.Droid
{
    /// <summary>
    /// List adapter for the movements of the history screen, one row per columnas item.
    /// </summary>
    public class adapterListaDatos : BaseAdapter<columnas>
    {
        private List<columnas> _items;
        private Context _context;

        public adapterListaDatos(Context context, List<columnas> items)
        {
            _context = context;
            _items = items;
        }

        public override columnas this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override long GetItemId(int position)
        {
            // The position serves as the id, so an item's id changes if the list is reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            columnas item = _items[position];

            View view = convertView;
            HolderConsulta holder;

            if (view == null)
            {
                LayoutInflater inflater = LayoutInflater.FromContext(_context);
                // attachToRoot is false because the list view adds the row itself; parent is still
                // passed so the row's layout parameters apply.
                view = inflater.Inflate(Resource.Layout.listitem_consulta, parent, false);

                holder = new HolderConsulta();
                holder.imvIcono = view.FindViewById<ImageView>(Resource.Id.imvIcono);
                holder.tvTipoTransCodRef = view.FindViewById<TextView>(Resource.Id.tvTipoTransCodRef);
                holder.tvNroCelTransBanco = view.FindViewById<TextView>(Resource.Id.tvNroCelTransBanco);
                holder.tvMontoFecha = view.FindViewById<TextView>(Resource.Id.tvMontoFecha);
                view.Tag = holder;
            }
            else
            {
                holder = (HolderConsulta)view.Tag;
            }

            // Every text is set on each call, so a reused row never shows the previous item's
            // values.
            holder.tvTipoTransCodRef.Text = item.tipoTransCodRef;
            holder.tvNroCelTransBanco.Text = item.nroCelTransBanco;
            holder.tvMontoFecha.Text = item.montoFecha;

            return view;
        }
    }
}
