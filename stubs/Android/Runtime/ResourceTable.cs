// Stand-in of the Android platform: the app's compiled resources, read from its Resource class and Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.StandIn
{
    public sealed class ResourceTable
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        readonly Dictionary<string, Dictionary<int, string>> nombres = new Dictionary<string, Dictionary<int, string>>();
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        readonly Dictionary<string, string[]> arreglos = new Dictionary<string, string[]>();
        readonly HashSet<string> estilos = new HashSet<string>();
        readonly Dictionary<string, string> cadenas = new Dictionary<string, string>();
        public readonly string Carpeta;

        public ResourceTable(Assembly app)
        {
            Carpeta = Path.GetDirectoryName(app.Location);
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            if (resource != null)
            {
                foreach (var anidado in resource.GetNestedTypes())
                {
                    var mapa = new Dictionary<int, string>();
                    foreach (var campo in anidado.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        int valor = (int)campo.GetValue(null);
                        mapa[valor] = campo.Name;
                        if (anidado.Name == "Id")
                        {
                            ids[campo.Name] = valor;
                        }
                    }
                    nombres[anidado.Name] = mapa;
                }
            }
            // Only the unqualified values folder is read; Android also picks qualified folders,
            // such as values-es, by the device configuration.
            var valores = Path.Combine(Carpeta, "Resources", "values");
            if (Directory.Exists(valores))
            {
                foreach (var archivo in Directory.GetFiles(valores, "*.xml"))
                {
                    foreach (var e in XDocument.Load(archivo).Root.Elements())
                    {
                        string nombre = (string)e.Attribute("name");
                        switch (e.Name.LocalName)
                        {
                            case "string-array":
                                arreglos[nombre] = e.Elements("item").Select(i => i.Value).ToArray();
                                break;
                            case "style":
                                estilos.Add(nombre);
                                break;
                            case "string":
                                cadenas[nombre] = e.Value;
                                break;
                        }
                    }
                }
            }
        }

        public string Nombre(string tipo, int valor)
        {
            if (nombres.TryGetValue(tipo, out var mapa) && mapa.TryGetValue(valor, out var nombre))
            {
                return nombre;
            }
            throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + valor.ToString("x") + " is not a " + tipo + " of the app");
        }

        public string NombreId(int valor) => nombres.TryGetValue("Id", out var mapa) && mapa.TryGetValue(valor, out var n) ? n : null;

        public int Id(string nombre)
        {
            if (ids.TryGetValue(nombre, out var valor))
            {
                return valor;
            }
            throw new InvalidOperationException("@+id/" + nombre + " has no field in Resource.Id");
        }

        public string RutaLayout(int layout)
        {
            var ruta = Path.Combine(Carpeta, "Resources", "layout", Nombre("Layout", layout) + ".xml");
            if (!File.Exists(ruta))
            {
                throw new Android.Content.Res.Resources.NotFoundException("layout file missing: " + ruta);
            }
            return ruta;
        }

        /// <summary>
        /// Only a .png file counts as a drawable here; Android also takes other image formats and
        /// XML drawables.
        /// </summary>
        public string RutaDrawable(string nombre) => Path.Combine(Carpeta, "Resources", "drawable", nombre + ".png");

        public string[] Arreglo(int valor)
        {
            var nombre = Nombre("Array", valor);
            if (arreglos.TryGetValue(nombre, out var items))
            {
                return items.Select(i => i.StartsWith("@string/") ? cadenas[i.Substring(8)] : i).ToArray();
            }
            throw new Android.Content.Res.Resources.NotFoundException("string-array " + nombre + " is not in Resources/values");
        }

        /// <summary>Checks a "@style/X" or "@drawable/X" reference as the Android build would.</summary>
        public bool Existe(string referencia)
        {
            if (string.IsNullOrEmpty(referencia))
            {
                return true;
            }
            if (referencia.StartsWith("@style/"))
            {
                // Only styles declared in the app's own values files are found, so a library style
                // that Android would resolve counts as missing.
                return estilos.Contains(referencia.Substring(7));
            }
            if (referencia.StartsWith("@drawable/"))
            {
                return File.Exists(RutaDrawable(referencia.Substring(10)));
            }
            // Any other kind of reference, such as @mipmap/, counts as missing here, though
            // Android resolves it.
            return false;
        }

        public string RutaAsset(string nombre) => Path.Combine(Carpeta, "Assets", nombre);
    }
}
