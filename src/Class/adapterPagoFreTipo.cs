/*
 * Binds a list of columnasPago payment entries, sorted by beneficiary, to rows that each carry a
 * radio button, and lets the user pick one. Tapping a row copies that entry's fields into
 * globalVar and moves the single check mark to it; the last tapped radio, item and position are
 * tracked on the adapter. AdapterPagoFilterTipo narrows the rows by account type: it snapshots the
 * full list on first use, filters on a worker thread, then swaps the adapter's _items and
 * refreshes. JavaHolder and ObjectExtension wrap entries as Java objects so they pass through
 * FilterResults and come back as the same instances.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Android.Provider;
using Android.Text;
using Java.Lang;
using System.Numerics;
using Java.IO;

namespace DralaLix.Droid.Class
{
    public class adapterPagoFreTipo : BaseAdapter<columnasPago>, ICheckable, IFilterable
    {

        /// <summary>
        /// Rows currently shown; PublishResults replaces this with the filtered array.
        /// </summary>
        public IList<columnasPago> _items;
        /// <summary>
        /// Null until the first filtering, then holds the full list, so each filter starts from
        /// every entry.
        /// </summary>
        public IList<columnasPago> _originalColumnasPagoList;
        private Context _context;
        /// <summary>
        /// Radio and item checked by the last tap, cleared when another row is tapped; getPosicion
        /// is that row's position as text, and is empty before any tap.
        /// </summary>
        private RadioButton selected;
        private columnasPago seleccionado;
        private string getPosicion = "";

        public adapterPagoFreTipo( Context context,IList<columnasPago> items)
{
            // ToList builds a new sorted list, so the caller's list keeps its own order.
            _items = items.OrderBy(s => s.beneficiarioPagoFre).ToList();
            _context = context;
            Filter = new AdapterPagoFilterTipo(this);
        }

        public override columnasPago this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get {  return _items.Count; }
        }
        public bool Checked
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            columnasPago item = _items[position];

            View view = convertView; // re-use an existing view, if one is available
            MyViewHolder holder = new MyViewHolder();
            
            if (view == null)
            {
                // otherwise create a new one
                LayoutInflater inflater = LayoutInflater.FromContext(_context);
                view = inflater.Inflate(Resource.Layout.listitem_pagoFre, parent, false);
                // The holder rides in the Tag so that a recycled view hands back the handler
                // attached on its previous use, which is detached before the new one is added.
                view.Tag = holder;
            }
            else
            {
                holder = (MyViewHolder)view.Tag;
            }

            // Views are looked up again on every call, for new and recycled rows alike; what the
            // holder really carries across calls is the click handler.
            holder.tvBancoPagoFre = view.FindViewById<TextView>(Resource.Id.tvBancoPagoFre);
            holder.tvBancoPagoFre.Text = item.bancoPagoFre;
            holder.tvCedulaPagoFre = view.FindViewById<TextView>(Resource.Id.tvCedulaPagoFre);
            holder.tvCedulaPagoFre.Text = item.cedulaPagoFre;
            holder.tvTelefonoPagoFre = view.FindViewById<TextView>(Resource.Id.tvTelefonoPagoFre);
            holder.tvTelefonoPagoFre.Text = item.telefonoPagoFre + "           " + item.bancoPagoFre;
            holder.tvBeneficiarioPagoFre = view.FindViewById<TextView>(Resource.Id.tvBeneficiarioPagoFre);
            holder.tvBeneficiarioPagoFre.Text = item.beneficiarioPagoFre;
            holder.radioSeleccion = view.FindViewById<RadioButton>(Resource.Id.rbSeleccion);
            holder.radioSeleccion.Checked = item.seleccion;
            holder.tvTipoCuentaPagoFre = view.FindViewById<TextView>(Resource.Id.tvTipoCuentaPagoFre);
            holder.tvTipoCuentaPagoFre.Text = item.tipoCuentaPagoFre;

            // Cedula, bank and account type are filled in but hidden on every row; the click still
            // copies their values to globalVar, and the bank also shows in the phone line.
            if (item != null)
            {
                holder.tvCedulaPagoFre.Visibility = ViewStates.Gone;
                holder.tvBancoPagoFre.Visibility = ViewStates.Gone;
                holder.tvTipoCuentaPagoFre.Visibility = ViewStates.Gone;
            }
            //Events

            view.Click -= holder.clickSeleccion;
            // A fresh handler captures this call's item, holder and position, and the old one was
            // removed just before, so a recycled row never fires for the entry it showed earlier.
            holder.clickSeleccion = delegate
            {
                globalVar.telefonoPagoFre = item.telefonoPagoFre;
                globalVar.cedulaPagoFre = item.cedulaPagoFre;
                globalVar.bancoPagoFre = item.bancoPagoFre;
                globalVar.beneficiarioPagoFre = item.beneficiarioPagoFre;
                globalVar.tipoCuentaPagoFreValue = item.tipoCuentaPagoFre;
                 // Unchecks the previously tapped radio and item so that only one stays checked.
                 if (selected != null)
                    {
                        selected.Checked = false;
                        seleccionado.seleccion = false;
                        globalVar.chekPagoFre = false;
                    }

                // Example: after tapping position 2 and then position 5, the first tap's radio and
                // item are unchecked, position 5 is checked, and getPosicion becomes "5".
                holder.radioSeleccion.Checked = true;
                item.seleccion = true;
                globalVar.chekPagoFre = true;
                selected = holder.radioSeleccion;
                seleccionado = item;
                getPosicion = position.ToString();
                
                };
            view.Click += holder.clickSeleccion;

            // When the radio has no listener of its own, any row whose position differs from the
            // last tap is shown unchecked, even if item.seleccion checked it above. With
            // getPosicion "5", every row except 5 is cleared; before any tap, getPosicion is empty
            // and every row is cleared.
            if (!holder.radioSeleccion.HasOnClickListeners)
                if (getPosicion != position.ToString()) { holder.radioSeleccion.Checked = false;}
                
            return view;
        }

        /// <summary>
        /// Set once in the constructor to an AdapterPagoFilterTipo bound to this adapter.
        /// </summary>
        public Filter Filter { get; private set; }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
        
        public void Toggle()
        {
            throw new NotImplementedException();
        }

       
    }

    /// <summary>
    /// Filters the adapter's entries by whether tipoCuentaPagoFre contains the constraint text.
    /// </summary>
    public class AdapterPagoFilterTipo : Filter
        {
        private readonly adapterPagoFreTipo _adapterPago;

        public AdapterPagoFilterTipo(adapterPagoFreTipo adapterPago)
        {
            _adapterPago = adapterPago;
        }


        /// <summary>
        /// Runs on the filter's worker thread. Matching is an ordinal, case-sensitive Contains, so
        /// "ab" matches "xaby" but not "AB", and an empty constraint keeps every entry.
        /// </summary>
        protected override FilterResults PerformFiltering(ICharSequence constraint)
        {
            var returnObj = new FilterResults();
            var filteredList = new List<columnasPago>();

            // Taken from _items on the first run only; later runs start from this snapshot, so
            // widening a filter brings entries back.
            if (_adapterPago._originalColumnasPagoList == null)
                _adapterPago._originalColumnasPagoList = _adapterPago._items;

            // A null constraint clears the filter: every item matches the empty text.
            if (constraint == null) constraint = new Java.Lang.String("");

            // An empty or missing snapshot yields zero results and an empty value list.
            if (_adapterPago._originalColumnasPagoList != null && _adapterPago._originalColumnasPagoList.Any())
                filteredList.AddRange(
                    _adapterPago._originalColumnasPagoList.Where(
                        columnasPago => columnasPago.tipoCuentaPagoFre.Contains(constraint.ToString())));

            // Nasty piece of .NET to Java wrapping, be careful with this!
            returnObj.Values = FromArray(filteredList.Select(r => r.ToJavaObject()).ToArray());
            returnObj.Count = filteredList.Count;

            constraint.Dispose();

            return returnObj;
        }

        /// <summary>
        /// Runs on the UI thread. Each JavaHolder is unwrapped back to its columnasPago, and _items
        /// becomes an array of those same instances, so their seleccion flags carry over into the
        /// filtered rows.
        /// </summary>
        protected override void PublishResults(ICharSequence constraint, FilterResults results)
        {
            using (var values = results.Values)
                _adapterPago._items = values.ToArray<Java.Lang.Object>()
                    .Select(r => r.ToNetObject<columnasPago>()).ToArray();

            _adapterPago.NotifyDataSetChanged();

            // Don't do this and see GREF counts rising
            constraint?.Dispose();
            results.Dispose();
        }
    }

    /// <summary>
    /// Carries a .NET object inside a Java.Lang.Object so it can be stored in Java collections;
    /// Instance is the wrapped reference itself.
    /// </summary>
    class JavaHolder : Java.Lang.Object
{
    public readonly object Instance;

    public JavaHolder(object instance)
    {
        this.Instance = instance;
    }
}

public static class ObjectExtension
{
    /// <summary>
    /// Null gives the type's default. Any object not made by ToJavaObject throws, and a JavaHolder
    /// holding another type throws on the cast.
    /// </summary>
    public static TObject ToNetObject<TObject>(this Java.Lang.Object value)
    {
        if (value == null)
        {
            return default(TObject);
        }

        var holder = value as JavaHolder;

        if (holder == null)
        {
            throw new InvalidOperationException("No se logra convertir Net Object a Java Object.");
        }

        return (TObject)holder.Instance;
    }

    /// <summary>
    /// Null stays null; any other value gets a new JavaHolder on each call.
    /// </summary>
    public static Java.Lang.Object ToJavaObject<TObject>(this TObject value)
    {
        if (value == null)
        {
            return null;
        }

        var holder = new JavaHolder(value);
        return holder;
    }
}
    
}
