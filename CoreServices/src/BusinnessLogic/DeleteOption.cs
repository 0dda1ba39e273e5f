/*
 * Whether a delete keeps the record in the database or removes it;
 * IBusinessLogic.DeleteDocumentForm defaults to DeleteFromDb.
 */
namespace CoreServices.BusinnessLogic
{
    public enum DeleteOption
    {
        KeepInDb,
        DeleteFromDb
    }
}
