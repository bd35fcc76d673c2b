// Stand-in of the bank's back end: its rules (sign-in, sessions, terms, fraud check and codes, payments, history, favourites).
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    public partial class Banco
    {
        public const int VigenciaOTP = 60;
        public const int VigenciaClave = 300;
        public const int MaxFallosOTP = 3;

        #region Sesion

        public Dictionary<string, string> IniciarSesion(LoginHome datos)
        {
            string usuario = Usuario(datos.UserName);
            Cliente c = Clientes.FirstOrDefault(x => string.Equals(Usuario(x.Usuario), usuario, StringComparison.OrdinalIgnoreCase));
            if (c == null || !string.Equals(c.HashClave, (datos.HashApp ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
            {
                string msj = "Usuario o clave invalida, por favor verifique e intente nuevamente";
                return RespuestaLogin(null, "P2P1004", msj, "P2P1004", msj, "", "");
            }
            if (c.Estado == "B")
            {
                string msj = "Su usuario se encuentra bloqueado, por favor comuniquese con su banco";
                return RespuestaLogin(c, "P2P0030", msj, "P2P0030", msj, "", "");
            }
            if (c.Estado == "I")
            {
                string msj = "Su usuario se encuentra inactivo, por favor comuniquese con su banco";
                return RespuestaLogin(c, "ISO0014", msj, "ISO0014", msj, "", "");
            }

            string cod = CodigoProducto(c.P2P);
            string cod01 = CodigoProducto(c.P2C);
            if (cod != "P2P0000" && cod01 != "P2P0000")
            {
                return RespuestaLogin(c, cod, MensajeProducto(cod, "Personas"), cod01, MensajeProducto(cod01, "Comercios"), "", "");
            }

            DateTime ahora = DateTime.Now;
            foreach (Sesion anterior in Sesiones.Where(s => s.Rif == c.Rif && s.Estado == "A"))
            {
                anterior.Estado = "I";
                anterior.Fin = ahora;
            }
            Sesion sesion = new Sesion { Hash = RandomNumberGenerator.GetHexString(64, true), Rif = c.Rif, Estado = "A", Inicio = ahora };
            Sesiones.Add(sesion);
            string ultVisita = (c.UltimaVisita ?? ahora).ToString("s", inv);
            c.UltimaVisita = ahora;
            return RespuestaLogin(c, cod, MensajeProducto(cod, "Personas"), cod01, MensajeProducto(cod01, "Comercios"), sesion.Hash, ultVisita);
        }

        private Dictionary<string, string> RespuestaLogin(Cliente c, string cod, string msj, string cod01, string msj01, string hash, string ultVisita)
        {
            bool p2p = hash != "" && cod == "P2P0000";
            bool p2c = hash != "" && cod01 == "P2P0000";
            return new Dictionary<string, string>
            {
                ["errorWShomebanking"] = null,
                ["errorWSloginptop"] = null,
                ["ibsCodResp"] = cod,
                ["ibsCodResp01"] = cod01,
                ["ibsMsjCliente"] = msj,
                ["ibsMsjCliente01"] = msj01,
                ["homeBankRif"] = c == null ? "" : c.Rif,
                ["homeBankHashSesion"] = hash,
                ["homeBankNombCliente"] = hash == "" ? "" : c.Nombre,
                ["ultVisita"] = ultVisita,
                ["ibsMontoDisp"] = p2p ? Monto(c.Saldo) : "",
                ["ibsMontoMaxTrans"] = p2p ? Monto(c.P2P.MontoMaxTrans) : "",
                ["ibsMontoMaxDiario"] = p2p ? Monto(c.P2P.MontoMaxDiario) : "",
                ["ibsNumMaxTrans"] = p2p ? c.P2P.NumMaxTrans.ToString(inv) : "",
                ["ibsCtaCliente"] = p2p ? c.Cuenta : "",
                ["ibsDescProd"] = p2p ? c.TipoCuenta : "",
                ["ibsTlfCelCliente"] = p2p ? c.Telefono : hash == "" ? "" : new string(' ', 12),
                ["ibsMontoDisp01"] = p2c ? Monto(c.Saldo) : "",
                ["ibsMontoMaxTrans01"] = p2c ? Monto(c.P2C.MontoMaxTrans) : "",
                ["ibsMontoMaxDiario01"] = p2c ? Monto(c.P2C.MontoMaxDiario) : "",
                ["ibsNumMaxTrans01"] = p2c ? c.P2C.NumMaxTrans.ToString(inv) : "",
                ["ibsCtaCliente01"] = p2c ? c.Cuenta : "",
                ["ibsDescProd01"] = p2c ? c.TipoCuenta : "",
                ["ibsTlfCelCliente01"] = p2c ? c.Telefono : "",
                ["ibsCodProd01"] = p2c ? "P2C" : ""
            };
        }

        private static string CodigoProducto(Producto p)
        {
            return p == null ? "P2P8003" : p.Estado == "A" ? "P2P0000" : "P2P8002";
        }

        private static string MensajeProducto(string cod, string servicio)
        {
            if (cod == "P2P8003")
            {
                return "Usted no se encuentra afiliado al servicio Pago Movil " + servicio;
            }
            if (cod == "P2P8002")
            {
                return "Su afiliacion al servicio Pago Movil " + servicio + " se encuentra suspendida";
            }
            return "";
        }

        // The app writes '*' '%' '&' '/' as '=' '[' ']' '{' before sending the user name.
        private static string Usuario(string usuario)
        {
            return (usuario ?? "").Trim().Replace("*", "=").Replace("%", "[").Replace("&", "]").Replace("/", "{");
        }

        public bool CerrarSesion(string hash)
        {
            Sesion s = Sesiones.FirstOrDefault(x => x.Hash == hash && x.Estado == "A");
            if (s == null)
            {
                return false;
            }
            s.Estado = "I";
            s.Fin = DateTime.Now;
            return true;
        }

        public string EstadoSesion(string hash)
        {
            return Sesiones.Any(s => s.Hash == hash && s.Estado == "A") ? "A" : "I";
        }

        private bool SesionAbierta(string rif)
        {
            return Sesiones.Any(s => s.Rif == rif && s.Estado == "A");
        }

        #endregion

        #region Terminos

        public List<Dictionary<string, string>> LeerTerminos(Conditions datos)
        {
            Cliente c = BuscarCliente(datos.IdClient);
            return new List<Dictionary<string, string>>
            {
                new Dictionary<string, string>
                {
                    ["cedAfiliado"] = c == null ? "" : c.Rif,
                    ["estado"] = c != null && c.Terminos ? "1" : "0"
                }
            };
        }

        public bool ActualizarTerminos(Conditions datos)
        {
            Cliente c = BuscarCliente(datos.IdClient);
            if (c == null || (datos.Status != "1" && datos.Status != "0"))
            {
                return false;
            }
            c.Terminos = datos.Status == "1";
            return true;
        }

        #endregion

        #region Antifraude y codigos

        public object InfoCliente(DetectIDModel datos)
        {
            Cliente c = BuscarCliente(datos.UserDetectID);
            return c == null ? RespuestaDetect(null, "905", "Cliente no registrado") : RespuestaDetect(c, "900", "OK");
        }

        public object CrearOTP(DetectIDModel datos, string canal)
        {
            Cliente c = BuscarCliente(datos.UserDetectID);
            if (c == null)
            {
                return RespuestaDetect(null, "905", "Cliente no registrado");
            }
            if (c.EstadoAntifraude == "1013")
            {
                return RespuestaDetect(c, "904", "Mecanismos de verificacion bloqueados");
            }
            string valor = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            Codigos.RemoveAll(o => o.Rif == c.Rif && o.Canal == canal);
            Codigos.Add(new CodigoOTP { Rif = c.Rif, Canal = canal, Valor = valor, Vence = DateTime.Now.AddSeconds(VigenciaOTP) });
            string texto = "MELDAVIA informa: Su clave dinamica es " + valor;
            if (canal == "SMS")
            {
                Console.WriteLine("[SMS a " + c.Telefono + "] " + texto);
            }
            else if (canal == "MAIL")
            {
                Console.WriteLine("[Correo a " + c.Correo + "] " + texto);
            }
            else
            {
                Console.WriteLine("[Token Movil de " + c.Rif + "] " + texto);
            }
            return RespuestaDetect(c, "900", "Codigo enviado");
        }

        public object ValidarOTP(DetectIDModel datos, params string[] canales)
        {
            Cliente c = BuscarCliente(datos.UserDetectID);
            if (c == null)
            {
                return RespuestaDetect(null, "905", "Cliente no registrado");
            }
            if (c.EstadoAntifraude == "1013")
            {
                return RespuestaDetect(c, "904", "Mecanismos de verificacion bloqueados");
            }
            string valor = (datos.OTPcode ?? "").Replace(" ", "");
            CodigoOTP codigo = Codigos.FirstOrDefault(o => o.Rif == c.Rif && canales.Contains(o.Canal) && o.Valor == valor);
            if (codigo != null)
            {
                Codigos.Remove(codigo);
                if (codigo.Vence < DateTime.Now)
                {
                    return RespuestaDetect(c, "903", "Codigo vencido");
                }
                c.FallosOTP = 0;
                return RespuestaDetect(c, "901", "Codigo valido");
            }
            c.FallosOTP++;
            if (c.FallosOTP >= MaxFallosOTP)
            {
                c.EstadoAntifraude = "1013";
                Codigos.RemoveAll(o => o.Rif == c.Rif);
                return RespuestaDetect(c, "1022", "Mecanismos de verificacion bloqueados por intentos fallidos");
            }
            return RespuestaDetect(c, "902", "Codigo invalido");
        }

        private static object RespuestaDetect(Cliente c, string codigo, string descripcion)
        {
            return new
            {
                postCode = codigo,
                postDescription = descripcion,
                postIsServiceActive = c != null && c.EstadoAntifraude == "1010",
                postMailSendException = false,
                postSmsSendException = false,
                postSmsLongException = false,
                postMailAccount = c == null ? "" : c.Correo,
                postClientStatus = c == null ? "" : c.EstadoAntifraude,
                postClientChannelMail = c == null ? new string[0] : c.Canales,
                postClientChannelMailStatus = c == null ? new string[0] : c.EstadosCanal
            };
        }

        public object ClaveDinamica(DynamicKey datos)
        {
            Cliente c = BuscarCliente(datos.IdUserTo);
            string ahora = DateTime.Now.ToString("s", inv);
            if (c == null || Telefono58(datos.CellUserTo) != c.Telefono)
            {
                string msj = "Los datos del cliente no son validos";
                return new
                {
                    ibsTlfDestino = datos.CellUserTo ?? "", ibsCedDestino = datos.IdUserTo ?? "", ibsClaveEnvio = "",
                    ibsCodResp = "P2P1004", ibsDescripResp = msj, ibsClaveResp = "", ibsFechaServer = ahora,
                    ibsMsjCliente = msj, ibsMsjBanco = "RECHAZADO"
                };
            }
            string valor = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            Codigos.RemoveAll(o => o.Rif == c.Rif && o.Canal == "CLAVE");
            Codigos.Add(new CodigoOTP { Rif = c.Rif, Canal = "CLAVE", Valor = valor, Vence = DateTime.Now.AddSeconds(VigenciaClave) });
            Console.WriteLine("[Clave dinamica de " + c.Rif + "] " + valor);
            return new
            {
                ibsTlfDestino = c.Telefono, ibsCedDestino = c.Rif, ibsClaveEnvio = "APP",
                ibsCodResp = "P2P0000", ibsDescripResp = "OK", ibsClaveResp = valor, ibsFechaServer = ahora,
                ibsMsjCliente = "", ibsMsjBanco = "APROBADO"
            };
        }

        #endregion

        #region Pagos

        public Dictionary<string, string> Pagar(PayWithData datos, string servicio)
        {
            bool personas = servicio == "P2P";
            Cliente emisor = BuscarCliente(datos.IdUserEmisor);
            Producto producto = emisor == null ? null : personas ? emisor.P2P : emisor.P2C;
            decimal? monto = LeerMonto(datos.AmountSend);
            string bancoDestino = Codigo4(datos.AccountReceptor);
            string telefonoDestino = Telefono58(datos.CelNumberUserReceptor);
            string cedulaDestino = Cedula(datos.IdUserReceptor);

            if (emisor == null || producto == null || producto.Estado != "A")
            {
                return RespuestaPago(servicio, "ISO0057", "", "Usted no se encuentra afiliado al servicio de pago a " + (personas ? "personas" : "comercios"));
            }
            if (!SesionAbierta(emisor.Rif))
            {
                return RespuestaPago(servicio, "ISO0057", "", "No posee una sesion activa, por favor ingrese nuevamente");
            }
            if (Digitos(datos.AccountEmisor) != emisor.Cuenta)
            {
                return RespuestaPago(servicio, "ISO0057", "", "La cuenta de origen no corresponde al cliente");
            }
            if (monto == null || monto <= 0)
            {
                return RespuestaPago(servicio, "ISO0013", "", "El monto de la operacion no es valido");
            }
            if (!(personas ? BancosP2P : BancosP2C).Any(b => b.Codigo == bancoDestino))
            {
                return RespuestaPago(servicio, "ISO0015", "", "El banco destino no es valido para este servicio");
            }
            Cliente receptor = null;
            if (bancoDestino == CodigoBanco)
            {
                receptor = Clientes.FirstOrDefault(x => x.Telefono == telefonoDestino);
                if (receptor == null)
                {
                    return RespuestaPago(servicio, "ISO0056", "", "El telefono del beneficiario no esta afiliado a Pago Movil");
                }
                if (Cedula(receptor.Rif) != cedulaDestino)
                {
                    return RespuestaPago(servicio, "ISO0014", "", "Los datos del beneficiario no coinciden: cédula incorrecta");
                }
                if (receptor == emisor)
                {
                    return RespuestaPago(servicio, "ISO0012", "", "No puede realizar un pago a su propio telefono");
                }
            }

            DateTime ahora = DateTime.Now;
            List<Transaccion> hoy = Transacciones.Where(t => t.RifEmisor == emisor.Rif && t.Servicio == servicio && t.Fecha.Date == ahora.Date).ToList();
            if (monto > producto.MontoMaxTrans)
            {
                return RespuestaPago(servicio, "P2P0040", "", "El monto excede su limite por operacion de Bs. " + Monto(producto.MontoMaxTrans));
            }
            if (hoy.Sum(t => t.Monto) + monto > producto.MontoMaxDiario)
            {
                return RespuestaPago(servicio, "P2P0041", "", "El monto excede su limite diario de Bs. " + Monto(producto.MontoMaxDiario));
            }
            if (hoy.Count >= producto.NumMaxTrans)
            {
                return RespuestaPago(servicio, "P2P0094", "", "Ha alcanzado el numero maximo de " + producto.NumMaxTrans + " operaciones diarias");
            }
            if (monto > emisor.Saldo)
            {
                return RespuestaPago(servicio, "P2P0070", "", "Fondos insuficientes para realizar la operacion");
            }

            string referencia = (Transacciones.Select(t => int.TryParse(t.Referencia, out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString("D8");
            emisor.Saldo -= monto.Value;
            if (receptor != null)
            {
                receptor.Saldo += monto.Value;
            }
            Transacciones.Add(new Transaccion
            {
                Referencia = referencia,
                Servicio = servicio,
                RifEmisor = emisor.Rif,
                TelefonoEmisor = emisor.Telefono,
                BancoEmisor = CodigoBanco,
                RifReceptor = receptor == null ? cedulaDestino : receptor.Rif,
                TelefonoReceptor = telefonoDestino,
                BancoReceptor = bancoDestino,
                Monto = monto.Value,
                Fecha = ahora,
                Concepto = datos.DescripTrans ?? ""
            });
            return RespuestaPago(servicio, "P2P0000", referencia, "Pago procesado exitosamente");
        }

        private static Dictionary<string, string> RespuestaPago(string servicio, string codigo, string referencia, string mensaje)
        {
            return new Dictionary<string, string>
            {
                ["ibsPagoMsjResp"] = codigo,
                ["ibsPagoCanal"] = servicio,
                ["ibsPagoAutoriOUT"] = referencia,
                ["ibsPagoFechaServer"] = DateTime.Now.ToString("s", inv),
                ["ibsPagoMsjCliente"] = mensaje,
                ["ibsPagoMsjBanco"] = codigo == "P2P0000" ? "APROBADO" : "RECHAZADO"
            };
        }

        public object Saldo(AmountClient datos)
        {
            Cliente c = BuscarCliente(datos.IdClient);
            return new
            {
                montoCta = c != null && CodigoProducto(c.P2P) == "P2P0000" ? Monto(c.Saldo) : "",
                montoCta01 = c != null && CodigoProducto(c.P2C) == "P2P0000" ? Monto(c.Saldo) : "",
                fechaHora = DateTime.Now.ToString("s", inv)
            };
        }

        #endregion

        #region Historial

        // "O": the last CantRowTrans movements; "R": those between DateStart and DateEnd (yyyyMMdd).
        public string Rafaga(QueryTransRequest datos, string servicio)
        {
            Cliente c = BuscarCliente(datos.IdClient);
            if (c == null)
            {
                return "";
            }
            IEnumerable<Transaccion> movimientos = Transacciones
                .Where(t => t.Servicio == servicio && (t.RifEmisor == c.Rif || Recibida(t, c)))
                .OrderByDescending(t => t.Fecha);
            DateTime inicio, fin;
            if (datos.QueryType == "R"
                && DateTime.TryParseExact(datos.DateStart, "yyyyMMdd", inv, System.Globalization.DateTimeStyles.None, out inicio)
                && DateTime.TryParseExact(datos.DateEnd, "yyyyMMdd", inv, System.Globalization.DateTimeStyles.None, out fin))
            {
                movimientos = movimientos.Where(t => t.Fecha.Date >= inicio && t.Fecha.Date <= fin);
            }
            else
            {
                int filas;
                movimientos = movimientos.Take(int.TryParse(datos.CantRowTrans, out filas) && filas > 0 ? filas : 20);
            }
            return string.Concat(movimientos.Select(t => Registro(t, t.RifEmisor == c.Rif)));
        }

        private bool Recibida(Transaccion t, Cliente c)
        {
            return t.RifReceptor == c.Rif && t.BancoReceptor == CodigoBanco;
        }

        // One 129-character record: filler 57, reference 8, bank 4, phone 12, E/R, filler 24, P/C, amount 12, dd/MM/yyyy.
        public string Registro(Transaccion t, bool enviada)
        {
            StringBuilder registro = new StringBuilder();
            registro.Append(' ', 57);
            registro.Append(t.Referencia.PadLeft(8, '0').Substring(0, 8));
            registro.Append((enviada ? t.BancoReceptor : t.BancoEmisor).PadRight(4).Substring(0, 4));
            registro.Append('0').Append(TelefonoLocal(enviada ? t.TelefonoReceptor : t.TelefonoEmisor));
            registro.Append(enviada ? 'E' : 'R');
            registro.Append(' ', 24);
            registro.Append(t.Servicio == "P2C" ? 'C' : 'P');
            registro.Append(Monto(t.Monto).PadLeft(12, '0'));
            registro.Append(t.Fecha.ToString("dd/MM/yyyy", inv));
            return registro.ToString();
        }

        #endregion

        #region Favoritos

        public List<object> ListaFavoritos(string idCliente)
        {
            string rif = Cedula(idCliente);
            return Favoritos.Where(f => Cedula(f.Cliente) == rif).Select(f => (object)new
            {
                beneficiarioPagoFre = f.Nombre,
                telefonoPagoFre = f.Telefono,
                cedulaPagoFre = f.Cedula,
                bancoPagoFre = f.Banco + " " + NombreBanco(f.Banco),
                tipoCuentaPagoFre = f.Tipo,
                seleccion = false
            }).ToList();
        }

        private Favorito BuscarFavorito(string idCliente, string banco, string telefono)
        {
            return Favoritos.FirstOrDefault(f => Cedula(f.Cliente) == Cedula(idCliente) && f.Banco == Codigo4(banco)
                && Digitos(f.Telefono) == Digitos(telefono));
        }

        public string AgregarFavorito(FrequentPayRequest datos)
        {
            Cliente c = BuscarCliente(datos.IdClient);
            if (c == null)
            {
                return "error";
            }
            if (BuscarFavorito(c.Rif, datos.CodBankFromClient, datos.CellNumberFromClient) != null)
            {
                return "existe";
            }
            Favoritos.Add(new Favorito
            {
                Cliente = c.Rif,
                Banco = Codigo4(datos.CodBankFromClient),
                Telefono = (datos.CellNumberFromClient ?? "").Trim(),
                Nombre = (datos.NameFromClient ?? "").Trim(),
                Cedula = (datos.IdFromClient ?? "").Trim(),
                Tipo = datos.TypeAmnount == "1" ? "1" : "0"
            });
            return "OK";
        }

        public string ActualizarFavorito(Favorites datos)
        {
            Cliente c = BuscarCliente(datos.IdClient);
            if (c == null)
            {
                return "error";
            }
            Favorito f = BuscarFavorito(c.Rif, datos.BankFavorite, datos.CellFavorite);
            if (f == null)
            {
                f = new Favorito { Cliente = c.Rif, Banco = Codigo4(datos.BankFavorite), Telefono = (datos.CellFavorite ?? "").Trim() };
                Favoritos.Add(f);
            }
            f.Nombre = (datos.NameFavorite ?? "").Trim();
            f.Cedula = (datos.IdFavorite ?? "").Trim();
            f.Tipo = datos.AccountType == "1" ? "1" : "0";
            return "OK";
        }

        public string BorrarFavorito(Favorites datos)
        {
            int borrados = Favoritos.RemoveAll(f => Cedula(f.Cliente) == Cedula(datos.IdClient) && f.Banco == Codigo4(datos.BankFavorite)
                && Digitos(f.Telefono) == Digitos(datos.CellFavorite));
            return borrados > 0 ? "OK" : "no existe";
        }

        #endregion
    }
}
