/*
 * A list adapter shows columnasPago rows sorted by beneficiarioPagoFre, lets the user pick one
 * row, and filters rows by text. The constructor stores a sorted copy in _items, and GetView binds
 * each row from it. Clicking a row copies that row's values into globalVar and moves the single
 * check mark to it. AdapterPagoFilter keeps the full list in _originalColumnasPagoList the first
 * time it runs and always searches that list. PublishResults then replaces _items with the matches
 * and redraws the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Content;
using DralaLix.Droid.Class;
using Java.Lang;
using Object = Java.Lang.Object;
using Android.Views.InputMethods;


namespace DralaLix.Droid
{
    public class adapterPagoFre : BaseAdapter<columnasPago>, IFilterable, Android.Widget.ICheckable
    {
        
        /// <summary>
        /// These are the rows currently shown. The constructor fills this with a sorted copy, and
        /// each filter pass replaces it with an array of the matches.
        /// </summary>
        public IList<columnasPago> _items;
        /// <summary>
        /// The filter sets this on its first run, so later searches scan every row and not just the
        /// previous result.
        /// </summary>
        public IList<columnasPago> _originalColumnasPagoList;
        private Context _context;
        /// <summary>
        /// selected and seleccionado hold the radio button and item of the last clicked row, so the
        /// next click can uncheck both.
        /// </summary>
        RadioButton selected;
        columnasPago seleccionado;
        /// <summary>
        /// The last clicked position, stored as a string; it stays "" until the first click.
        /// </summary>
        string getPosicion = "";

        public adapterPagoFre(Context context, IList<columnasPago> items)
        {
            // Sorting copies the list, so the caller's list keeps its order; for example, "Luis",
            // "Ana" becomes "Ana", "Luis".
            _items = items.OrderBy(s => s.beneficiarioPagoFre).ToList(); 
            _context = context;
            // The filter holds this adapter so it can read and replace _items.
            this.Filter = new AdapterPagoFilter(this);
        }
        public override columnasPago this[int position] { get { return _items[position]; } }


        public override int Count { get { return _items.Count; } }
        public bool Checked { get; set; }

        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];

            
            View view = convertView;
            MyViewHolder holder = new MyViewHolder();


            if (view == null) // no view to re-use, create new
            
            {

                var inflator = LayoutInflater.FromContext(_context);


                    view = inflator.Inflate(Resource.Layout.views_TelefonosRegistradosPagoMovildesign, parent, false);
                    // The holder is stored in Tag so that a recycled view returns it in the else
                    // branch below.
                    view.Tag = holder;


                
            }
            else
            {
                holder = (MyViewHolder)view.Tag; // re-use holder
            }


            holder.tvBancoPagoFre = view.FindViewById<TextView>(Resource.Id.nombreBancoPagoMovilTelefonViewADesing);
            holder.tvBancoPagoFre.Text = item.bancoPagoFre;

            holder.tvCedulaPagoFre = view.FindViewById<TextView>(Resource.Id.cedulaRegisradaCedulaPagoMovildesing);
            holder.tvCedulaPagoFre.Text = item.cedulaPagoFre;


            holder.tvTelefonoPagoFre = view.FindViewById<TextView>(Resource.Id.telefonoRegistradoPagoMovilTelefonesRegistradosViewDesing);
            // The phone line also shows the bank, because the bank's own TextView is hidden below.
            holder.tvTelefonoPagoFre.Text = item.telefonoPagoFre + "           " + item.bancoPagoFre;


            holder.tvBeneficiarioPagoFre = view.FindViewById<TextView>(Resource.Id.nombreBeneficiarioPagoMovilTelefonViewADesing);
            holder.tvBeneficiarioPagoFre.Text = item.beneficiarioPagoFre;




            holder.radioSeleccion = view.FindViewById<RadioButton>(Resource.Id.chekBoxElementosPagoFre);
            // This is set on every bind, so a recycled view shows the check state of its new item.
            holder.radioSeleccion.Checked = item.seleccion;

            holder.tvTipoCuentaPagoFre = view.FindViewById<TextView>(Resource.Id.tipoCuentaPagoFreTipoCuentaPagoMovilTelefonViewADesing);
            holder.tvTipoCuentaPagoFre.Text = item.tipoCuentaPagoFre;

            if (item != null)
            {
                
                // Cedula, banco and tipo cuenta are filled but hidden; only the phone line and
                // beneficiarioPagoFre stay visible.
                holder.tvCedulaPagoFre.Visibility = ViewStates.Gone;
                holder.tvBancoPagoFre.Visibility = ViewStates.Gone;
                holder.tvTipoCuentaPagoFre.Visibility = ViewStates.Gone;
            }

            // This removes the handler left by the view's previous item, so a recycled view does
            // not fire the handlers of every item it has shown. On a new view the holder's handler
            // is null, and removing it does nothing.
            view.Click -= holder.clickSeleccion;
            holder.clickSeleccion = (a, d) =>
            {

                // The clicked row's values are copied into globalVar for code that reads them
                // after the selection.
                globalVar.telefonoPagoFre = item.telefonoPagoFre;
                globalVar.cedulaPagoFre = item.cedulaPagoFre;
                globalVar.bancoPagoFre = item.bancoPagoFre;
                globalVar.beneficiarioPagoFre = item.beneficiarioPagoFre;
                globalVar.tipoCuentaPagoFreValue = item.tipoCuentaPagoFre;



                // Clearing the previous radio button and item keeps exactly one row selected;
                // chekPagoFre ends as true.
                if (selected != null)
                {
                    selected.Checked = false;
                    seleccionado.seleccion = false;
                    globalVar.chekPagoFre = false;
                }

                holder.radioSeleccion.Checked = true;
                item.seleccion = true;
                globalVar.chekPagoFre = true;

                selected = holder.radioSeleccion;
                seleccionado = item;
                getPosicion = position.ToString();

                return;
            };
            view.Click += holder.clickSeleccion;

            // When the radio button has no click listener of its own, any row at a position other
            // than the last click is shown unchecked, even if item.seleccion is true. For example,
            // after a click at position 3, a redraw of row 5 is unchecked; before any click, every
            // row is unchecked.
            if ((!holder.radioSeleccion.HasOnClickListeners))
            {
                if (getPosicion != position.ToString())
                {
                    holder.radioSeleccion.Checked = false;
                }

            }


            return view;
        }

        public Android.Widget.Filter Filter { get; private set; }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();


        }

        /// <summary>
        /// This flips the adapter-wide Checked flag only; no row's seleccion changes.
        /// </summary>
        public void Toggle()
        {
            Checked = !Checked;
        }
    }


    /// <summary>
    /// This filter matches rows whose beneficiarioPagoFre contains the typed text, ignoring case.
    /// </summary>
    public class AdapterPagoFilter : Android.Widget.Filter
    {
        private readonly adapterPagoFre _adapterPago;

        public AdapterPagoFilter(adapterPagoFre adapterPago)
        {
            this._adapterPago = adapterPago;
        }

        protected override FilterResults PerformFiltering(ICharSequence constraint)
        {
            FilterResults results = new FilterResults();
            List<columnasPago> argumentsFiltered = new List<columnasPago>();

            if (this._adapterPago._originalColumnasPagoList == null)
            {
                // Here _items is still the full sorted list, so it is kept as the source for every
                // later search.
                this._adapterPago._originalColumnasPagoList = this._adapterPago._items;
            }

            if (constraint == null)
            {
                // A null constraint becomes "", and every string contains "", so all rows match.
                constraint = new Java.Lang.String("");
            }

            if (this._adapterPago._originalColumnasPagoList != null && this._adapterPago._originalColumnasPagoList.Any())
            {
                try
                {
                    // Both sides are lowercased; for example, "an" matches "Ana" and "Juan". Any
                    // exception thrown while matching is caught, and the results still get
                    // published.
                    argumentsFiltered.AddRange(this._adapterPago._originalColumnasPagoList.Where(columnasPago => columnasPago.beneficiarioPagoFre.ToLower().Contains(constraint.ToString().ToLower())));
                }
                catch (System.Exception exSubItem)
                {


                }
            }

            // The matches are wrapped as Java objects, because FilterResults carries its values
            // across to PublishResults as a Java object.
            results.Values = Object.FromArray(argumentsFiltered.Select(r => r.ToJavaObject()).ToArray());
            results.Count = argumentsFiltered.Count;

            constraint.Dispose();
            return results;
        }

        protected override void PublishResults(ICharSequence constraint, FilterResults results)
        {
            // The Java array is converted back to columnasPago items before the using block
            // disposes it, then NotifyDataSetChanged redraws the list.
            using (var ResultValues = results.Values)
                this._adapterPago._items = ResultValues.ToArray<Object>().Select(a => a.ToNetObject<columnasPago>()).ToArray();

            this._adapterPago.NotifyDataSetChanged();
            constraint?.Dispose();
            results.Dispose();
        }
    }


}
