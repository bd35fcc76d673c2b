// Stand-in of Com.Joanzapata.Pdfview (AndroidPdfViewer): opens a PDF asset and shows its page count instead of rendering.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Views;

namespace Com.Joanzapata.Pdfview
{
    public class PDFView : ViewGroup
    {
        string mostrado;

        public PDFView(Context context) : base(context) { }

        public Configurator FromAsset(string assetName) => new Configurator(this, assetName);

        internal override string Describir() => mostrado;

        public class Configurator : Java.Lang.Object
        {
            readonly PDFView vista;
            readonly string asset;

            internal Configurator(PDFView vista, string asset)
            {
                this.vista = vista;
                this.asset = asset;
            }

            /// <summary>
            /// Unlike the real view, which renders the pages, Load here only reads the asset and
            /// counts its page objects to describe them.
            /// </summary>
            public void Load()
            {
                string texto;
                using (var s = vista.Context.Assets.Open(asset))
                using (var lector = new StreamReader(s, Encoding.Latin1))
                {
                    texto = lector.ReadToEnd();
                }
                if (!texto.StartsWith("%PDF"))
                {
                    throw new IOException(asset + " is not a PDF");
                }
                int paginas = Regex.Matches(texto, @"/Type\s*/Page(?!s)").Count;
                vista.mostrado = asset + ", " + paginas + (paginas == 1 ? " page" : " pages");
            }
        }
    }
}
