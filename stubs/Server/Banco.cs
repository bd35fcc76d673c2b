// Stand-in of the bank's back end: the bank's data (clients, accounts, payments, favourites, sessions, codes) kept in memory.
using System.Globalization;
using System.Text.Json;

namespace Server
{
    public partial class Banco
    {
        public string CodigoBanco { get; set; } = "0000";
        public string SeparadorDecimal { get; set; } = ",";
        public List<Dictionary<string, string>> Parametros { get; set; } = new List<Dictionary<string, string>>();
        public List<EntidadBancaria> BancosP2P { get; set; } = new List<EntidadBancaria>();
        public List<EntidadBancaria> BancosP2C { get; set; } = new List<EntidadBancaria>();
        public List<string> Operadoras { get; set; } = new List<string>();
        public List<string> TiposCedula { get; set; } = new List<string>();
        public List<string> TiposRif { get; set; } = new List<string>();
        public List<Cliente> Clientes { get; set; } = new List<Cliente>();
        public List<Transaccion> Transacciones { get; set; } = new List<Transaccion>();
        public List<Favorito> Favoritos { get; set; } = new List<Favorito>();
        public List<Sesion> Sesiones { get; set; } = new List<Sesion>();
        public List<CodigoOTP> Codigos { get; set; } = new List<CodigoOTP>();

        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static Banco Cargar(string rutaDatos)
        {
            JsonSerializerOptions opciones = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<Banco>(File.ReadAllText(rutaDatos), opciones);
        }

        public Cliente BuscarCliente(string rif)
        {
            string cedula = Cedula(rif);
            return Clientes.FirstOrDefault(c => string.Equals(Cedula(c.Rif), cedula, StringComparison.OrdinalIgnoreCase));
        }

        public string NombreBanco(string codigo)
        {
            EntidadBancaria banco = BancosP2P.Concat(BancosP2C).FirstOrDefault(b => b.Codigo == codigo);
            return banco == null ? "" : banco.Nombre;
        }

        // Amounts go out as the phone's culture reads them (es-VE: "1500,00"), without thousands separators.
        public string Monto(decimal monto)
        {
            return monto.ToString("0.00", inv).Replace(".", SeparadorDecimal);
        }

        // Reads "10.50", "10,50", "1.500,00", "1,500.00" or "1500"; null when it is not an amount.
        public static decimal? LeerMonto(string texto)
        {
            if (string.IsNullOrWhiteSpace(texto))
            {
                return null;
            }
            string t = texto.Trim().Replace(" ", "");
            int posDecimal = Math.Max(t.LastIndexOf('.'), t.LastIndexOf(','));
            string entero = t;
            string fraccion = "";
            if (posDecimal >= 0)
            {
                char separador = t[posDecimal];
                bool ambos = t.Contains('.') && t.Contains(',');
                bool unico = t.IndexOf(separador) == posDecimal;
                if (ambos || (unico && t.Length - posDecimal - 1 <= 2))
                {
                    entero = t.Substring(0, posDecimal);
                    fraccion = t.Substring(posDecimal + 1);
                }
                entero = entero.Replace(".", "").Replace(",", "");
            }
            string numero = fraccion == "" ? entero : entero + "." + fraccion;
            decimal monto;
            if (numero.All(ch => char.IsDigit(ch) || ch == '.') && decimal.TryParse(numero, NumberStyles.AllowDecimalPoint, inv, out monto))
            {
                return monto;
            }
            return null;
        }

        // "0414 1234567", "04141234567", "58414 1234567" and "584141234567" all give "584141234567".
        public static string Telefono58(string telefono)
        {
            string digitos = Digitos(telefono);
            if (digitos.Length == 11 && digitos.StartsWith("0"))
            {
                return "58" + digitos.Substring(1);
            }
            if (digitos.Length == 10)
            {
                return "58" + digitos;
            }
            return digitos;
        }

        // "584141234567" gives "04141234567", the 11 digits the history record shows.
        public static string TelefonoLocal(string telefono)
        {
            string digitos = Telefono58(telefono);
            return digitos.Length == 12 ? "0" + digitos.Substring(2) : digitos.PadLeft(11, '0');
        }

        public static string Digitos(string texto)
        {
            return new string((texto ?? "").Where(char.IsDigit).ToArray());
        }

        // "V-12345678" and "v12345678" give "V12345678".
        public static string Cedula(string cedula)
        {
            return (cedula ?? "").Replace("-", "").Replace(".", "").Replace(" ", "").ToUpperInvariant();
        }

        public static string Codigo4(string banco)
        {
            string texto = (banco ?? "").Trim();
            return texto.Length >= 4 ? texto.Substring(0, 4) : texto;
        }
    }

    public class EntidadBancaria
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }

    public class Cliente
    {
        public string Usuario { get; set; }
        public string HashClave { get; set; }
        public string Rif { get; set; }
        public string Nombre { get; set; }
        public string Telefono { get; set; }
        public string Correo { get; set; }
        public string Cuenta { get; set; }
        public string TipoCuenta { get; set; }
        public decimal Saldo { get; set; }
        // "A" activo, "B" bloqueado, "I" inactivo.
        public string Estado { get; set; } = "A";
        public bool Terminos { get; set; }
        // "1010" activo, "1013" bloqueado en el antifraude.
        public string EstadoAntifraude { get; set; } = "1010";
        public string[] Canales { get; set; } = new string[0];
        public string[] EstadosCanal { get; set; } = new string[0];
        public int FallosOTP { get; set; }
        public DateTime? UltimaVisita { get; set; }
        public Producto P2P { get; set; }
        public Producto P2C { get; set; }
    }

    public class Producto
    {
        // "A" activo, "S" suspendido.
        public string Estado { get; set; } = "A";
        public decimal MontoMaxTrans { get; set; }
        public decimal MontoMaxDiario { get; set; }
        public int NumMaxTrans { get; set; }
    }

    public class Transaccion
    {
        public string Referencia { get; set; }
        public string Servicio { get; set; }
        public string RifEmisor { get; set; }
        public string TelefonoEmisor { get; set; }
        public string BancoEmisor { get; set; }
        public string RifReceptor { get; set; }
        public string TelefonoReceptor { get; set; }
        public string BancoReceptor { get; set; }
        public decimal Monto { get; set; }
        public DateTime Fecha { get; set; }
        public string Concepto { get; set; }
    }

    public class Favorito
    {
        public string Cliente { get; set; }
        public string Banco { get; set; }
        public string Telefono { get; set; }
        public string Nombre { get; set; }
        public string Cedula { get; set; }
        public string Tipo { get; set; }
    }

    public class Sesion
    {
        public string Hash { get; set; }
        public string Rif { get; set; }
        // "A" abierta, "I" cerrada.
        public string Estado { get; set; }
        public DateTime Inicio { get; set; }
        public DateTime? Fin { get; set; }
    }

    public class CodigoOTP
    {
        public string Rif { get; set; }
        // "SMS", "MAIL", "TOKEN" (one-time codes) or "CLAVE" (dynamic key).
        public string Canal { get; set; }
        public string Valor { get; set; }
        public DateTime Vence { get; set; }
    }
}
