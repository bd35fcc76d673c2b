// Stand-in of the bank's back end: builds the web server and maps the /ServiceAPIp2p/api routes the app calls.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Server
{
    public static class ServidorBanco
    {
        private static readonly JsonSerializerOptions entrada = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString
        };

        // Reply names go out exactly as written (the app reads some of them as case-sensitive dictionary keys).
        private static readonly JsonSerializerOptions salida = new JsonSerializerOptions();

        public static WebApplication Construir(string[] args, string rutaDatos)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            Banco banco = Banco.Cargar(rutaDatos);
            builder.Services.AddSingleton(banco);

            WebApplication app = builder.Build();
            RouteGroupBuilder api = app.MapGroup("/ServiceAPIp2p/api");

            Ruta<LoginHome>(api, banco, "POST", "LoginHome/LoadLogin", x => Json(banco.IniciarSesion(x)));

            Ruta<Vacio>(api, banco, "GET", "ListBanksResponse/GetDataString",
                x => Json(banco.BancosP2P.Select(b => new { nombBanco = b.Nombre, codBanco = b.Codigo }).ToList()));
            Ruta<Vacio>(api, banco, "GET", "ListBanksResponse/GetData01String",
                x => Json(banco.BancosP2C.Select(b => new { nombBanco = b.Nombre, codBanco = b.Codigo }).ToList()));
            Ruta<Vacio>(api, banco, "GET", "ListCells/GetDataString",
                x => Json(banco.Operadoras.Select((o, i) => new { idOperadora = (i + 1).ToString(), codOperadora = o }).ToList()));
            Ruta<Vacio>(api, banco, "GET", "ListCeds/GetDataString",
                x => Json(banco.TiposCedula.Select((t, i) => new { idTipoCed = (i + 1).ToString(), tipoCed = t }).ToList()));
            Ruta<Vacio>(api, banco, "GET", "ListRifs/GetListRifString",
                x => Json(banco.TiposRif.Select((t, i) => new { idTipoRif = (i + 1).ToString(), tipoRif = t }).ToList()));
            Ruta<Vacio>(api, banco, "GET", "Parameters/GetListParameters", x => Json(banco.Parametros));

            Ruta<Conditions>(api, banco, "GET", "Conditions/GetUserConditions", x => Json(banco.LeerTerminos(x)));
            Ruta<Conditions>(api, banco, "PUT", "Conditions/UpdateConditions", x => Texto(banco.ActualizarTerminos(x) ? "true" : "false"));

            Ruta<DetectIDModel>(api, banco, "POST", "DetectId/RetrieveClientServiceInfo", x => Json(banco.InfoCliente(x)));
            Ruta<DetectIDModel>(api, banco, "POST", "DetectId/CreateNewOTP", x => Json(banco.CrearOTP(x, "TOKEN")));
            Ruta<DetectIDModel>(api, banco, "POST", "DetectId/CreateNewMailOTP", x => Json(banco.CrearOTP(x, "MAIL")));
            Ruta<DetectIDModel>(api, banco, "POST", "DetectId/CreateNewSmsOTP", x => Json(banco.CrearOTP(x, "SMS")));
            // The app checks the e-mail and the mobile-token codes on the same route.
            Ruta<DetectIDModel>(api, banco, "POST", "DetectId/ValidateMailOTPcode", x => Json(banco.ValidarOTP(x, "MAIL", "TOKEN", "CLAVE")));
            Ruta<DetectIDModel>(api, banco, "POST", "DetectId/ValidateSmsOTPcode", x => Json(banco.ValidarOTP(x, "SMS")));

            Ruta<StatusSessionRequest>(api, banco, "PUT", "StatusSession/UpdateStatusSession", x => Texto(banco.CerrarSesion(x.HashSession) ? "true" : "false"));
            Ruta<StatusSessionRequest>(api, banco, "GET", "StatusSession/GetStatusSession", x => Texto(banco.EstadoSesion(x.HashSession)));

            Ruta<DynamicKey>(api, banco, "GET", "DynamicKey/GetDynamicKey", x => Json(banco.ClaveDinamica(x)));

            Ruta<PayWithData>(api, banco, "POST", "PayWithData/LoadPay", x => Json(banco.Pagar(x, "P2P")));
            Ruta<PayWithData>(api, banco, "POST", "PayWithData/AnotherLoadPay", x => Json(banco.Pagar(x, "P2C")));
            Ruta<AmountClient>(api, banco, "GET", "AmountClient/GetAmountById", x => Json(banco.Saldo(x)));

            Ruta<QueryTransRequest>(api, banco, "GET", "QueryTrans/GetQueryTrans", x => Json(new { ibsRafagaAll = banco.Rafaga(x, "P2P") }));
            Ruta<QueryTransRequest>(api, banco, "GET", "QueryTrans/GetAnotherQueryTrans", x => Json(new { ibsRafagaAll = banco.Rafaga(x, "P2C") }));

            Ruta<ListFrequentPay>(api, banco, "GET", "ListFrequentPay/GetListFrequentPay01", x => Json(banco.ListaFavoritos(x.IdClient)));
            Ruta<FrequentPayRequest>(api, banco, "POST", "FrequentPay/AddFrequentPay", x => Texto(banco.AgregarFavorito(x)));
            Ruta<Favorites>(api, banco, "POST", "Favorite/AnotherUpdateFavorite", x => Json(banco.ActualizarFavorito(x)));
            Ruta<Favorites>(api, banco, "DELETE", "Favorite/AnotherDeleteFavorite", x => Texto(banco.BorrarFavorito(x)));

            return app;
        }

        // The app sends a JSON body with GET and DELETE too, so every route reads the body itself.
        private static void Ruta<T>(RouteGroupBuilder api, Banco banco, string metodo, string patron, Func<T, IResult> accion) where T : new()
        {
            api.MapMethods(patron, new[] { metodo }, async (HttpRequest request) =>
            {
                T cuerpo;
                try
                {
                    cuerpo = await JsonSerializer.DeserializeAsync<T>(request.Body, entrada) ?? new T();
                }
                catch (JsonException)
                {
                    cuerpo = new T();
                }
                lock (banco)
                {
                    return accion(cuerpo);
                }
            });
        }

        private static IResult Json(object valor)
        {
            return Results.Json(valor, salida);
        }

        // Compared as raw text by the app ("true", "existe", "A"), so no JSON quotes.
        private static IResult Texto(string valor)
        {
            return Results.Text(valor, "text/plain");
        }
    }
}
