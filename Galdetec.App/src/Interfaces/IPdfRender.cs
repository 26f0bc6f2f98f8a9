/*
 * Declares rendering a preview, returned as bytes, from PDF bytes.
 */
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Interfaces
{
    public interface IPdfRender
    {
        byte[] RenderPdfPreview(byte[] pdf);
    }
}
