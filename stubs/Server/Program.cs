// Stand-in of the bank's back end: starts the replacement server on the datos.json next to the binary.
using Server;

WebApplication app = ServidorBanco.Construir(args, Path.Combine(AppContext.BaseDirectory, "datos.json"));
if (string.IsNullOrEmpty(app.Configuration["urls"]))
{
    app.Urls.Add("http://127.0.0.1:40167");
}
app.Run();
