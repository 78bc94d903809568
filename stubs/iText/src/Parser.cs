// Sustituto de iText (iText.Kernel.Pdf.Canvas.Parser y sus espacios Data y Listener): recorre las
// imágenes dibujadas en una página con PdfPig y avisa al oyente con RENDER_IMAGE por cada dibujo.

using iText.Kernel.Pdf.Canvas.Parser.Data;
using iText.Kernel.Pdf.Canvas.Parser.Listener;
using iText.Kernel.Pdf.Xobject;
using UglyToad.PdfPig.Content;

namespace iText.Kernel.Pdf.Canvas.Parser
{
    public enum EventType
    {
        BEGIN_TEXT,
        RENDER_TEXT,
        END_TEXT,
        RENDER_IMAGE,
        RENDER_PATH,
        CLIP_PATH_CHANGED
    }

    public class PdfCanvasProcessor(IEventListener eventListener)
    {
        public void ProcessPageContent(PdfPage page)
        {
            foreach (IPdfImage imagen in page.Documento.Lectura().GetPage(page.Documento.NumeroDe(page)).GetImages())
                eventListener.EventOccurred(new ImageRenderInfo(imagen), EventType.RENDER_IMAGE);
        }
    }
}

namespace iText.Kernel.Pdf.Canvas.Parser.Data
{
    public interface IEventData { }

    public class ImageRenderInfo : IEventData
    {
        private readonly PdfImageXObject Imagen;

        internal ImageRenderInfo(IPdfImage imagen)
        {
            Imagen = new PdfImageXObject(imagen);
        }

        public PdfImageXObject GetImage() => Imagen;
    }
}

namespace iText.Kernel.Pdf.Canvas.Parser.Listener
{
    public interface IEventListener
    {
        void EventOccurred(IEventData data, EventType type);

        ICollection<EventType> GetSupportedEvents();
    }
}
