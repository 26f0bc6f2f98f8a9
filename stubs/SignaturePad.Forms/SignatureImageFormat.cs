// Stand-in for the SignaturePad.Forms package (3.x API): only the members Galdetec calls.
namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png
    }
}
