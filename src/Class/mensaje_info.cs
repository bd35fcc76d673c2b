/*
 * Plain data holder with five string properties describing an info message, and no logic.
 */
namespace DralaLix.Droid.Class
{
    public class mensaje_info
    {
        public string activo { get; set; }
        public string cedulaAfiliado { get; set; }
        public string idMsjInfo { get; set; }
        public string mensaje { get; set; }
        public string tipoMsj { get; set; }
    }
}
