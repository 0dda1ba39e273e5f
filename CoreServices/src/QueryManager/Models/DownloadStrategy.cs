/*
 * Two download strategies; OneByOne is zero and so the default.
 */
namespace CoreServices.QueryManager.Models
{
    public enum DownloadStrategy
    {
        OneByOne, AllInTheSameQuery,
    }

}
