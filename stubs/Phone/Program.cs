// The phone runner (stand-in of the phone's host): launches the app and reads a person's commands, one a line.
using System;
using System.Globalization;
using System.IO;
using Android.StandIn;

var telefono = new Phone();
telefono.RutaContactos = Path.Combine(AppContext.BaseDirectory, "contactos.json");
Console.WriteLine(telefono.Launch());
string linea;
while ((linea = Console.ReadLine()) != null)
{
    linea = linea.Trim();
    if (linea.Length == 0 || linea.StartsWith("#"))
    {
        continue;
    }
    Console.WriteLine("> " + linea);
    var partes = linea.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    string Resto(int desde) => string.Join(" ", linea.Split(' ', desde + 1, StringSplitOptions.RemoveEmptyEntries)[desde..]);
    string salida;
    try
    {
        salida = partes[0] switch
        {
            "screen" => telefono.Screen(),
            "type" => telefono.Type(partes[1], partes.Length > 2 ? partes[2] : ""),
            "tap" => telefono.Tap(partes[1], partes.Length > 2 ? int.Parse(partes[2]) : null),
            "pick" => telefono.Pick(partes[1], int.Parse(partes[2])),
            "check" => telefono.Check(partes[1]),
            "back" => telefono.Back(),
            "home" => telefono.Home(),
            "return" => telefono.Return(),
            "wait" => telefono.Wait(double.Parse(partes[1], CultureInfo.InvariantCulture)),
            "sms" => telefono.Sms(partes[1], partes.Length > 2 ? partes[2] : ""),
            "scan" => telefono.Scan(Resto(1)),
            "offline" => telefono.Offline(),
            "online" => telefono.Online(),
            "launch" => telefono.Launch(),
            _ => "unknown command: " + partes[0],
        };
    }
    catch (IndexOutOfRangeException)
    {
        salida = "missing argument: " + linea;
    }
    catch (FormatException)
    {
        salida = "not a number: " + linea;
    }
    if (!string.IsNullOrWhiteSpace(salida))
    {
        Console.WriteLine(salida);
    }
}
telefono.Dispose();
