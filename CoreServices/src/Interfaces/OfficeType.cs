/*
 * Office file family returned by ICapabilitiesBase.CheckOfficeType; NotRecognised is the zero
 * default.
 */
namespace CoreServices.Interfaces
{
    public enum OfficeType
	{
        NotRecognised,
        Word,
        Excel,
        Powerpoint,
        OpenDocument
    }
}
