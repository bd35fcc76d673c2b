/*
 * Holds the app's shared state in static fields, so a screen reads what the login or an earlier
 * screen wrote without the value being passed along. Each value lives as long as the process and
 * starts at its type default (null, 0 or false) unless it has an initializer. Nothing locks these
 * fields, so readers depend on the writers having run first. Many groups pair a field with a P2C
 * twin for the second product.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DralaLix.Droid
{
    /// <summary>
    /// The app's shared state: configuration, the affiliate's data after login, the reference
    /// lists, and values handed from one screen to the next.
    /// </summary>
    public static class globalVar
    {
        // Configuración
        public static string urlAPI;
        /// <summary>
        /// codBancoResult.listaBancos appends GetListBancos directly to this value, so it must end
        /// with '/' or the name runs into the last path segment.
        /// </summary>
        public static string linkServidorPublico;
        public static string pdfInformacion;
        public static string pdfTerminos;
        /// <summary>
        /// Milliseconds. propiedadWebClient applies it only when it is above zero, so the default 0
        /// leaves the WebClient's own timeout.
        /// </summary>
        public static int timeOutConexion;
        public static string preFijoMonto;
        public static int tiempoInactividad;
        public static int tiempoInactividadMsj;
        public static bool bienvenida;
        public static string publicIp;
        public static string gpsLocation;
        public static int widthScreenDevice;
        public static int heightScreenDevice;

        // Sesión
        public static bool blCloseSession;
        public static string hashIdLogin;
        public static string ultVisita;
        public static bool isMsjNoFiliado;
        /// <summary>
        /// One of only two fields given an initializer; every other field here starts null, 0 or
        /// false.
        /// </summary>
        public static string msjNoAfiliado = "Usted no se encuentra afiliado al servicio de Pago Móvil";
        public static string strLayoutTerminos;
        public static string strLayoutToken;
        public static string codeDetectId;
        public static string[] clientCanales;
        public static string[] clientCanalesStatus;
        public static bool showMailCombo;
        public static bool showTokenMovilCombo;
        public static string msgScreenOut;
        public static bool waitToDismiss;

        // Datos del login
        public static string cedulaAfiliConsult;
        /// <summary>
        /// codRespondP2C and varIsP2C are strings rather than flags, so any test on them depends on
        /// the exact text stored.
        /// </summary>
        public static string codRespondP2C;
        public static string varIsP2C;
        public static string varINhomeBankNombCliente;
        public static string varINibsCedAfili;
        public static string varINibsCtaCliente;
        public static string varINibsCtaClienteP2C;
        public static string varINibsDescProd;
        public static string varINibsDescProd01;
        public static string varINibsMontoDisp;
        public static string varINibsMontoDispP2C;
        public static string varINibsMontoMaxDiario;
        public static string varINibsMontoMaxDiarioP2C;
        public static string varINibsMontoMaxTrans;
        public static string varINibsMontoMaxTransP2C;
        public static string varINibsNumMaxTrans;
        public static string varINibsTlfCelCliente;

        // Datos del afiliado
        public static string nombAfili;
        public static string cedulaAfili;
        public static string nroCuentaAfili;
        public static string tipoCtaAfili;
        public static string tlfCelularAfili;
        public static string tlfCelularFormatAfili;
        public static string tlfCelularAfiliShow;
        public static string montoDispoAfili;
        public static string montoDispoAfiliFormat;
        public static string montoDispoAfiliFormatP2C;
        public static bool montoUpdateP2C;
        public static string montoMaxTransAfili;
        public static string montoMaxTransAfiliP2C;
        public static string montoMaxDiaAfili;
        public static string montoMaxDiaAfiliP2C;
        public static string transMaxDia;
        public static string transMaxDiaP2C;

        // Listas de referencia
        public static Dictionary<string, string> listaBancoP2P;
        /// <summary>
        /// The reference dictionaries stay null until something fills them, so a lookup before they
        /// are loaded throws NullReferenceException.
        /// </summary>
        public static Dictionary<string, string> listaBancoP2C;
        public static Dictionary<string, string> listaOperadCelular;
        public static Dictionary<string, string> listaTipoCedula;
        public static Dictionary<string, string> listaTipoRif;

        // Pagos
        public static int tipoTransaccion;
        public static int estadoOperacion;
        public static string strMontoViewPago;
        public static string strNombClienteViewPago;
        public static bool runReciboActivity;

        // Pagos frecuentes
        public static string afiliPagoFrecuente = "";
        public static string montoPagoFrecuente;
        public static string nroCtaUltimosNros;
        public static string rafagaFavoritos;
        public static bool chekPagoFre;
        public static string bancoPagoFre;
        public static string beneficiarioPagoFre;
        public static string cedulaPagoFre;
        public static string telefonoPagoFre;
        public static string tipoCuentaPagoFreValue;
        public static string strCellBenefUpdateFavo;
        public static string strBenefUpdateFavo;
        public static string strPrefijoCedUpdateFavo;
        public static string strCedBenefUpdateFavo;
        public static string strBancoUpdateFavo;

        // Consultas
        public static string rafagaConsulta;
        public static string rafagaConsultaFiltro;
        public static string rafagaConsultaFiltro01;

        // Contactos
        public static Dictionary<string, string> dictNombContacts;
        /// <summary>
        /// ArrayList holds object, so each number read back needs a cast to string.
        /// </summary>
        public static Dictionary<string, ArrayList> dictPhoneContacts;
        public static bool chekContacto;
        public static string getIdListContact;
        public static string getNombListContact;
        public static string getNumberListContact;

        // SMS
        public static string strToken;
    }
}
