// Stand-in of Android.Widget (Mono.Android): text fields, buttons, images, check boxes, rows and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string texto = "";
        IInputFilter[] filtros = new IInputFilter[0];
        internal Drawable[] Compuestos = new Drawable[4];

        public TextView(Context context) : base(context) { }

        public virtual string Text
        {
            get => texto;
            // Setting Text here skips the input filters, unlike Android's TextView, which also
            // runs them on text set in code; only Teclear applies them.
            set
            {
                var antes = texto.Length;
                texto = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(texto), 0, antes, texto.Length));
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public float TextSize { get; set; } = 14f;

        /// <summary>
        /// A null array becomes an empty one in this stub, whereas Android's TextView throws on
        /// null filters.
        /// </summary>
        public void SetFilters(IInputFilter[] filters) => filtros = filters ?? new IInputFilter[0];

        /// <summary>
        /// Does nothing in this stub; in Android it shows or hides the text cursor.
        /// </summary>
        public void SetCursorVisible(bool visible) { }

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom)
        {
            Compuestos = new[] { start, top, end, bottom };
        }

        /// <summary>A person types the text, one key at a time, through the view's input filters.</summary>
        internal void Teclear(string nuevo)
        {
            Text = "";
            foreach (var c in nuevo)
            {
                Java.Lang.ICharSequence fuente = new Java.Lang.String(c.ToString());
                var destino = new SpannedString(texto);
                foreach (var filtro in filtros)
                {
                    var salida = filtro.FilterFormatted(fuente, 0, fuente.Length(), destino, texto.Length, texto.Length);
                    if (salida != null)
                    {
                        fuente = salida;
                    }
                }
                if (fuente.Length() > 0)
                {
                    Text = texto + fuente.ToString();
                }
            }
        }

        internal override string Describir() => texto;

        internal override IEnumerable<string> Marcas()
        {
            var nombres = Compuestos.Where(d => d != null).Select(d => d.Nombre).ToArray();
            return nombres.Length > 0 ? new[] { "icons " + string.Join(" ", nombres) } : Enumerable.Empty<string>();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        internal override bool EnfocablePorDefecto => true;

        internal override bool EnfocableAlTocarPorDefecto => true;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        internal override bool EnfocablePorDefecto => true;
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        protected CompoundButton(Context context) : base(context) { }

        public bool Checked { get; set; }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal override IEnumerable<string> Marcas() => Checked ? base.Marcas().Append("checked") : base.Marcas();
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        /// <summary>A radio button is checked by a click, never unchecked.</summary>
        public override void Toggle()
        {
            Checked = true;
        }
    }

    public class ImageView : View
    {
        internal Bitmap Imagen;

        public ImageView(Context context) : base(context) { }

        public void SetImageBitmap(Bitmap bm) => Imagen = bm;

        public Bitmap Bitmap => Imagen;

        internal override string Describir() => Imagen != null ? "image " + Imagen.Width + "x" + Imagen.Height : null;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
    }

    public interface ICheckable
    {
        bool Checked { get; set; }

        void Toggle();
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly Context contexto;
        readonly string texto;

        Toast(Context contexto, string texto)
        {
            this.contexto = contexto;
            this.texto = texto;
        }

        /// <summary>
        /// The duration is ignored in this stub, unlike Android, where it sets how long the toast
        /// stays on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text);

        public void Show()
        {
            var proceso = contexto.Proceso();
            if (proceso != null && !proceso.Muerto)
            {
                proceso.Phone.AnotarToast(texto);
            }
        }
    }
}
