// Sustituto de iText (iText.Kernel.Pdf): lector, escritor, documento, páginas, metadatos y objetos
// de bajo nivel. El trabajo lo hace PDFsharp (leer, escribir, importar páginas, cajas, metadatos);
// el cifrado y sus permisos se leen con PdfPig.

using System.Globalization;
using System.Text;
using iText.Kernel.Exceptions;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Xobject;
using PdfSharp.Drawing;
using UglyToad.PdfPig.Tokens;
using PS = PdfSharp.Pdf;

namespace iText.Kernel.Pdf
{
    public class PdfReader : IDisposable
    {
        internal byte[] Bytes;

        public PdfReader(string filename)
        {
            Bytes = File.ReadAllBytes(filename);
        }

        /// <summary>Permisos (/P) del diccionario /Encrypt; 0 sin cifrar.</summary>
        public long GetPermissions() => Cifrado() is DictionaryToken cifrado ? ((NumericToken)cifrado.Data["P"]).Long : 0;

        public bool IsEncrypted() => Cifrado() != null;

        private DictionaryToken Cifrado()
        {
            using UglyToad.PdfPig.PdfDocument documento = UglyToad.PdfPig.PdfDocument.Open(Bytes);
            IToken token = documento.Structure.Trailer.EncryptionToken;
            if (token is IndirectReferenceToken referencia) token = documento.Structure.TokenScanner.Get(referencia.Data).Data;
            return token as DictionaryToken;
        }

        /// <summary>
        /// Close and Dispose do nothing here because the constructor already read the whole file
        /// into memory; iText's reader releases its file source on close.
        /// </summary>
        public void Close() { }

        public void Dispose() { }
    }

    public class PdfWriter : IDisposable
    {
        internal readonly FileStream Flujo;

        public PdfWriter(string filename)
        {
            Flujo = new FileStream(filename, FileMode.Create);
        }

        public void Close() => Flujo.Dispose();

        public void Dispose() => Flujo.Dispose();
    }

    public class PdfDocument : IDisposable
    {
        internal readonly PS.PdfDocument Doc;
        private readonly PdfWriter Escritor;
        private readonly PdfReader Lector;
        private UglyToad.PdfPig.PdfDocument DocumentoLeido;
        private readonly List<PdfPage> Paginas = [];
        private bool Cerrado;
        /// <summary>Imágenes ya incrustadas en este documento y la fuente Helvetica.</summary>
        internal readonly Dictionary<object, PS.PdfDictionary> Recursos = [];

        public PdfDocument(PdfReader reader) : this(reader, null, PS.IO.PdfDocumentOpenMode.Import) { }

        public PdfDocument(PdfReader reader, PdfWriter writer) : this(reader, writer, PS.IO.PdfDocumentOpenMode.Modify) { }

        public PdfDocument(PdfWriter writer)
        {
            Doc = new PS.PdfDocument();
            Escritor = writer;
        }

        private PdfDocument(PdfReader reader, PdfWriter writer, PS.IO.PdfDocumentOpenMode modo)
        {
            try
            {
                Doc = PS.IO.PdfReader.Open(new MemoryStream(reader.Bytes), modo);
            }
            catch (PS.IO.PdfReaderException e) when (e.Message.Contains("password"))
            {
                throw new BadPasswordException(e.Message, e);
            }
            Lector = reader;
            Escritor = writer;
            foreach (PS.PdfPage p in Doc.Pages) Paginas.Add(new PdfPage(this, p));
        }

        public int GetNumberOfPages() => Paginas.Count;

        public PdfPage GetPage(int pageNum) => Paginas[pageNum - 1];

        public PdfPage AddNewPage(PageSize pageSize)
        {
            PdfPage pagina = new(this, Doc.AddPage());
            pagina.SetMediaBox(pageSize);
            Paginas.Add(pagina);
            return pagina;
        }

        public PdfPage AddNewPage(int index)
        {
            PdfPage pagina = new(this, Doc.InsertPage(index - 1));
            Paginas.Insert(index - 1, pagina);
            return pagina;
        }

        public void RemovePage(int pageNum)
        {
            Doc.Pages.RemoveAt(pageNum - 1);
            Paginas.RemoveAt(pageNum - 1);
        }

        public IList<PdfPage> CopyPagesTo(int pageFrom, int pageTo, PdfDocument toDocument)
        {
            List<PdfPage> copias = [];
            for (int i = pageFrom; i <= pageTo; i++)
            {
                PdfPage copia = new(toDocument, toDocument.Doc.AddPage(Doc.Pages[i - 1]));
                toDocument.Paginas.Add(copia);
                copias.Add(copia);
            }
            return copias;
        }

        /// <summary>El mismo fichero abierto con PdfPig, para leer sus imágenes.</summary>
        internal UglyToad.PdfPig.PdfDocument Lectura() => DocumentoLeido ??= UglyToad.PdfPig.PdfDocument.Open(Lector.Bytes);

        internal int NumeroDe(PdfPage pagina) => Paginas.IndexOf(pagina) + 1;

        public PdfDocumentInfo GetDocumentInfo() => new(Doc.Info);

        /// <summary>Con escritor: vuelca los flujos abiertos de las páginas y guarda una sola vez.</summary>
        public void Close()
        {
            if (Cerrado) return;
            Cerrado = true;
            DocumentoLeido?.Dispose();
            if (Escritor == null) return;
            foreach (PdfPage p in Paginas) p.VuelcaFlujo();
            if (Paginas.Count == 0)
            {
                Escritor.Close();
                throw new PdfException("Document has no pages.");
            }
            Doc.Save(Escritor.Flujo, true);
        }

        void IDisposable.Dispose() => Close();
    }

    public class PdfPage
    {
        internal readonly PdfDocument Documento;
        internal readonly PS.PdfPage Pagina;
        /// <summary>Flujo de contenido abierto que comparten PdfCanvas y Document, en orden de llamada.</summary>
        internal StringBuilder Flujo;

        internal PdfPage(PdfDocument documento, PS.PdfPage pagina)
        {
            Documento = documento;
            Pagina = pagina;
        }

        public Rectangle GetPageSize() => GetMediaBox();

        public Rectangle GetMediaBox() => ARectangulo(Pagina.MediaBox);

        public PdfPage SetMediaBox(Rectangle rectangle)
        {
            Pagina.MediaBox = ACaja(rectangle);
            return this;
        }

        public PdfPage SetCropBox(Rectangle rectangle)
        {
            Pagina.CropBox = ACaja(rectangle);
            return this;
        }

        public PdfFormXObject CopyAsFormXObject(PdfDocument toDocument) => new(this);

        public PdfDictionary GetPdfObject() => new(Pagina);

        internal static Rectangle ARectangulo(PS.PdfRectangle r)
        {
            float x = (float)Math.Min(r.X1, r.X2), y = (float)Math.Min(r.Y1, r.Y2);
            return new Rectangle(x, y, (float)Math.Abs(r.X2 - r.X1), (float)Math.Abs(r.Y2 - r.Y1));
        }

        private static PS.PdfRectangle ACaja(Rectangle r) => new(new XPoint(r.GetLeft(), r.GetBottom()), new XPoint(r.GetRight(), r.GetTop()));

        /// <summary>Escribe operadores en el flujo abierto de la página; números en cultura invariante y sin exponente.</summary>
        internal void Escribe(FormattableString operadores)
        {
            object[] valores = operadores.GetArguments().Select(v => v is double or float ? Convert.ToDouble(v).ToString("0.#####", CultureInfo.InvariantCulture) : v).ToArray();
            Flujo ??= new StringBuilder();
            Flujo.Append(string.Format(CultureInfo.InvariantCulture, operadores.Format, valores)).Append('\n');
        }

        internal void VuelcaFlujo()
        {
            if (Flujo == null) return;
            Pagina.Contents.AppendContent().CreateStream(Encoding.Latin1.GetBytes(Flujo.ToString()));
            Flujo = null;
        }

        /// <summary>Bytes del contenido actual: los flujos ya escritos más el abierto.</summary>
        internal byte[] Contenido()
        {
            MemoryStream bytes = new();
            foreach (PS.Advanced.PdfContent c in Pagina.Contents)
            {
                bytes.Write(c.Stream.UnfilteredValue);
                bytes.WriteByte((byte)'\n');
            }
            if (Flujo != null) bytes.Write(Encoding.Latin1.GetBytes(Flujo.ToString()));
            return bytes.ToArray();
        }

        /// <summary>Nombre del recurso (/XObject o /Font) con el que la página usa el objeto; lo añade si falta.</summary>
        internal string Recurso(string tipo, PS.PdfDictionary objeto)
        {
            if (objeto.Reference == null) Documento.Doc.Internals.AddObject(objeto);
            PS.PdfDictionary tabla = Pagina.Resources.Elements.GetDictionary(tipo);
            if (tabla == null) Pagina.Resources.Elements[tipo] = tabla = new PS.PdfDictionary();
            foreach (string clave in tabla.Elements.Keys)
                if (tabla.Elements[clave] == objeto.Reference) return clave;
            string nombre;
            int n = tabla.Elements.Count;
            do nombre = "/" + (tipo == "/Font" ? "F" : "X") + ++n; while (tabla.Elements.ContainsKey(nombre));
            tabla.Elements[nombre] = objeto.Reference;
            return nombre;
        }
    }

    public class PdfDocumentInfo
    {
        private readonly PS.PdfDocumentInformation Info;

        internal PdfDocumentInfo(PS.PdfDocumentInformation info)
        {
            Info = info;
        }

        public PdfDocumentInfo SetAuthor(string author)
        {
            Info.Author = author;
            return this;
        }

        public PdfDocumentInfo SetTitle(string title)
        {
            Info.Title = title;
            return this;
        }

        public void SetMoreInfo(string key, string value)
        {
            if (value == null) Info.Elements.Remove("/" + key);
            else Info.Elements.SetString("/" + key, value);
        }

        public string GetMoreInfo(string key) => Info.Elements.ContainsKey("/" + key) ? Info.Elements.GetString("/" + key) : null;
    }

    public sealed class PdfEncryptor
    {
        public static bool IsModifyContentsAllowed(int permissions) => (permissions & 8) == 8;
    }

    public abstract class PdfObject { }

    public class PdfName : PdfObject
    {
        public static readonly PdfName MediaBox = new("/MediaBox");
        internal readonly string Clave;

        private PdfName(string clave)
        {
            Clave = clave;
        }
    }

    public class PdfNumber(double value) : PdfObject
    {
        internal readonly double Valor = value;

        public float FloatValue() => (float)Valor;
    }

    public class PdfDictionary : PdfObject
    {
        private readonly PS.PdfDictionary Diccionario;

        internal PdfDictionary(PS.PdfDictionary diccionario)
        {
            Diccionario = diccionario;
        }

        /// <summary>PDFsharp guarda las cajas como PdfRectangle; se devuelve una vista de array sobre ellas.</summary>
        public PdfArray GetAsArray(PdfName key) => Diccionario.Elements.ContainsKey(key.Clave) ? new PdfArray(Diccionario, key.Clave) : null;
    }

    /// <summary>
    /// Unlike iText's PdfArray, which holds any objects, this one only views a rectangle entry as
    /// four numbers [x1 y1 x2 y2], so an index above 3 throws.
    /// </summary>
    public class PdfArray : PdfObject
    {
        private readonly PS.PdfDictionary Diccionario;
        private readonly string Clave;

        internal PdfArray(PS.PdfDictionary diccionario, string clave)
        {
            Diccionario = diccionario;
            Clave = clave;
        }

        private double[] Valores()
        {
            PS.PdfRectangle r = Diccionario.Elements.GetRectangle(Clave);
            return [r.X1, r.Y1, r.X2, r.Y2];
        }

        public PdfNumber GetAsNumber(int index) => new(Valores()[index]);

        /// <summary>
        /// The value must be a PdfNumber, since it is cast here, and the whole rectangle is rebuilt
        /// and stored again; iText accepts any PdfObject.
        /// </summary>
        public PdfObject Set(int index, PdfObject value)
        {
            double[] v = Valores();
            PdfNumber anterior = new(v[index]);
            v[index] = ((PdfNumber)value).Valor;
            Diccionario.Elements[Clave] = new PS.PdfRectangle(new XPoint(v[0], v[1]), new XPoint(v[2], v[3]));
            return anterior;
        }
    }
}
