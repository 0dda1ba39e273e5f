/*
 * Where data is kept, in the database or in RAM; Databse is the zero default.
 */
namespace CoreServices.PersistentSettings
{
    public enum StorageType
    {
        Databse,
        Ram
    }
}
