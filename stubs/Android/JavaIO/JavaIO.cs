// Stand-in of Java.IO (Mono.Android): files and output streams over the phone's storage folder.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        readonly string ruta;

        public File(string path) { ruta = path; }

        public File(string parent, string child) { ruta = System.IO.Path.Combine(parent, child); }

        public string AbsolutePath => System.IO.Path.GetFullPath(ruta);

        public string Path => ruta;

        public bool CreateNewFile()
        {
            if (System.IO.File.Exists(ruta))
            {
                return false;
            }
            System.IO.File.Create(ruta).Dispose();
            return true;
        }

        public override string ToString() => ruta;
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] buffer);

        public virtual void Close() { }
    }

    public class FileOutputStream : OutputStream
    {
        readonly FileStream archivo;

        public FileOutputStream(File file) { archivo = new FileStream(file.Path, FileMode.Create, FileAccess.Write); }

        /// <summary>
        /// Writes are buffered by FileStream until Close, unlike Java's unbuffered
        /// FileOutputStream.
        /// </summary>
        public override void Write(byte[] buffer) => archivo.Write(buffer, 0, buffer.Length);

        public override void Close() => archivo.Dispose();
    }
}
