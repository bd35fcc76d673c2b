// Stand-in of Android.Widget adapter views (Mono.Android): spinners and lists drawn through their adapters, and filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.StandIn;
using Android.Views;
using ICharSequence = Java.Lang.ICharSequence;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public interface IFilterable
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Cambio;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => Cambio?.Invoke();

    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = this[position];
            return item as Java.Lang.Object ?? new Java.Lang.Object(item);
        }
    }

    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        readonly Context contexto;
        readonly int recurso;
        readonly List<object> items;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            contexto = context;
            recurso = textViewResourceId;
            items = objects.Cast<object>().ToList();
        }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
            => new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId));

        public override int Count => items.Count;

        /// <summary>
        /// Null here, where Android's ArrayAdapter gives a filter over its items' text.
        /// </summary>
        public Filter Filter => null;

        public override Java.Lang.Object GetItem(int position)
        {
            var item = items[position];
            return item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : new Java.Lang.Object(item));
        }

        public override long GetItemId(int position) => position;

        /// <summary>
        /// Matches by Convert.ToString text, not by equality of the items as Android does; -1 when
        /// nothing matches.
        /// </summary>
        public int GetPosition(Java.Lang.Object item) => items.FindIndex(i => Convert.ToString(i) == Convert.ToString(item));

        /// <summary>
        /// Ignored; Android inflates this layout for the drop-down rows.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var vista = convertView ?? LayoutInflater.FromContext(contexto).Inflate(recurso, parent, false);
            // Falls back to the first TextView among the row's descendants, where Android requires
            // the inflated view itself to be a TextView when no field id is given.
            var texto = vista as TextView ?? Buscar(vista);
            texto.Text = Convert.ToString(items[position]);
            texto.DescribeSinId = true;
            return vista;
        }

        static TextView Buscar(View v) => v.Hijas.OfType<TextView>().FirstOrDefault() ?? v.Hijas.Select(Buscar).FirstOrDefault(t => t != null);
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);

        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));

        /// <summary>Filters, then publishes the results on the UI thread.</summary>
        public void InvokeFilter(ICharSequence constraint)
        {
            // Filters on the calling thread, where Android filters on a worker thread; results
            // publish only if a process is current.
            var resultados = PerformFiltering(constraint);
            var proceso = AppProcess.Actual;
            proceso?.Post(() => PublishResults(constraint, resultados));
        }

        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }

            public Java.Lang.Object Values { get; set; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        int seleccion = -1;
        int notificada = -1;

        protected AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal abstract IAdapter AdaptadorBase { get; }

        public int Count => AdaptadorBase?.Count ?? 0;

        public int SelectedItemPosition => seleccion;

        public Java.Lang.Object SelectedItem => seleccion >= 0 && seleccion < Count ? AdaptadorBase.GetItem(seleccion) : null;

        public Java.Lang.Object GetItemAtPosition(int position) => position >= 0 && position < Count ? AdaptadorBase.GetItem(position) : null;

        public virtual void SetSelection(int position)
        {
            seleccion = position >= 0 && position < Count ? position : -1;
            Revisar();
        }

        /// <summary>A new adapter selects its first item, and that selection is announced once, as on Android.</summary>
        internal void AdaptadorPuesto()
        {
            seleccion = Count > 0 ? 0 : -1;
            notificada = -1;
            Revisar();
        }

        void Revisar()
        {
            var proceso = Context.Proceso();
            proceso?.Post(() =>
            {
                if (seleccion != notificada)
                {
                    notificada = seleccion;
                    if (seleccion >= 0)
                    {
                        // Passes null as the view, and deselecting raises nothing, where Android
                        // passes the selected row's view and calls OnNothingSelected.
                        ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, seleccion, seleccion));
                    }
                }
            });
        }

        internal void Pulsar(View fila, int posicion) => ItemClick?.Invoke(this, new ItemClickEventArgs(this, fila, posicion, posicion));

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : IAdapter
    {
        protected AdapterView(Context context) : base(context) { }

        public abstract T Adapter { get; set; }

        internal override IAdapter AdaptadorBase => Adapter;
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        ISpinnerAdapter adaptador;

        protected AbsSpinner(Context context) : base(context) { }

        public override ISpinnerAdapter Adapter
        {
            get => adaptador;
            set
            {
                adaptador = value;
                AdaptadorPuesto();
            }
        }

        public void SetSelection(int position, bool animate) => SetSelection(position);

        internal override string Describir() => SelectedItem?.ToString();

        internal override IEnumerable<string> Marcas() => new[] { Count + " items, selected " + SelectedItemPosition };
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }

        internal override bool EnfocablePorDefecto => true;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
    }

    public class ListView : AbsListView
    {
        IListAdapter adaptador;
        readonly List<View> filas = new List<View>();

        public ListView(Context context) : base(context) { }

        public override IListAdapter Adapter
        {
            get => adaptador;
            set
            {
                if (adaptador is BaseAdapter anterior)
                {
                    anterior.Cambio -= Redibujar;
                }
                adaptador = value;
                if (adaptador is BaseAdapter nuevo)
                {
                    nuevo.Cambio += Redibujar;
                }
                lock (filas)
                {
                    filas.Clear();
                }
                Redibujar();
            }
        }

        void Redibujar()
        {
            Context.Proceso()?.Post(() => Filas());
        }

        /// <summary>The rows as the adapter draws them now (GetView, reusing each row's view).</summary>
        internal List<View> Filas()
        {
            lock (filas)
            {
                var a = adaptador;
                int n = a?.Count ?? 0;
                // Draws every row, where Android draws only rows on screen; row i's previous view
                // goes back in as convertView, so GetView may reuse it.
                for (int i = 0; i < n; i++)
                {
                    var fila = a.GetView(i, i < filas.Count ? filas[i] : null, this);
                    fila.Padre = this;
                    if (i < filas.Count)
                    {
                        filas[i] = fila;
                    }
                    else
                    {
                        filas.Add(fila);
                    }
                }
                if (filas.Count > n)
                {
                    filas.RemoveRange(n, filas.Count - n);
                }
                return filas.ToList();
            }
        }

        internal View Fila(int posicion)
        {
            lock (filas)
            {
                if (filas.Count == 0)
                {
                    Filas();
                }
                return posicion >= 0 && posicion < filas.Count ? filas[posicion] : null;
            }
        }

        internal override string TocarFila(int fila)
        {
            var vista = Fila(fila);
            if (vista == null)
            {
                return NombreId + " has no row " + fila;
            }
            vista.Tocar();
            // A row with its own click listener takes the click; the list's ItemClick fires otherwise, as on Android.
            if (!vista.PerformClick())
            {
                Pulsar(vista, fila);
            }
            return null;
        }

        internal override IEnumerable<string> Marcas() => new[] { Count + " items" };

        internal override void VolcarHijas(StringBuilder texto, string sangria, bool oculta)
        {
            List<View> actuales;
            lock (filas)
            {
                actuales = filas.ToList();
            }
            for (int i = 0; i < actuales.Count; i++)
            {
                texto.Append(sangria).Append("row ").Append(i).AppendLine();
                Phone.Volcar(actuales[i], texto, sangria + "  ", oculta);
            }
        }
    }
}
