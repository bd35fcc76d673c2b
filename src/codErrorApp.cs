/*
 * Maps each of the app's MPS error codes to the Spanish message shown to the user, by an exact
 * match on the code string in a single switch.
 */
using System;

namespace DralaLix.Droid
{
    /// <summary>
    /// Messages for the app's own error codes (MPSxxxx), shown to the user in toasts.
    /// </summary>
    public class codErrorApp
    {
        public string msjErroApp(string strCodigoIN)
        {
            // The message starts empty and stays so for any code not listed, null included, so an
            // unknown code gives "" instead of an exception.
            string strMensaje = "";

            // Matching is exact and case-sensitive: "mps0004" or " MPS0004" matches no case.
            switch (strCodigoIN)
            {
                case "MPS0000":
                    strMensaje = "Debe seleccionar la operadora e ingresar el número de celular del beneficiario";
                    break;
                case "MPS0001":
                    strMensaje = "Debe ingresar el nombre del beneficiario";
                    break;
                case "MPS0002":
                    strMensaje = "Debe seleccionar el tipo e ingresar el número de cédula o RIF del beneficiario";
                    break;
                case "MPS0003":
                    strMensaje = "Debe seleccionar el banco del beneficiario";
                    break;
                case "MPS0004":
                    strMensaje = "Debe ingresar el monto a pagar";
                    break;
                case "MPS0005":
                    strMensaje = "Monto inválido, debe ser mayor o igual a 1 y tener como máximo 13 dígitos";
                    break;
                case "MPS0006":
                    strMensaje = "Debe ingresar el concepto del pago";
                    break;
                case "MPS0007":
                    // The message says the app will close, but nothing here closes it; whoever
                    // shows the text must do that.
                    strMensaje = "No se pudo procesar la respuesta del servidor, la aplicación se cerrará";
                    break;
                case "MPS0008":
                    strMensaje = "No se pudieron procesar los datos del pago, verifique e intente nuevamente";
                    break;
                // There is no MPS0009, so that code gives "" like any other unlisted one.
                case "MPS0010":
                    strMensaje = "Error de comunicación con el servidor, intente nuevamente";
                    break;
                case "MPS0011":
                    strMensaje = "No se obtuvo una respuesta válida, intente nuevamente más tarde";
                    break;
            }

            return strMensaje;
        }
    }
}
