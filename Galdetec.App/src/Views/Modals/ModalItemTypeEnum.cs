namespace Galdetec.App.Views.Modals
{
    /// <summary>
    /// Which control GenericModal builds for a ModalItemProperty.
    /// </summary>
    public enum ModalItemTypeEnum
    {
        Label,
        Editor,
        Button,
        ExtendedEntry
    }
}
