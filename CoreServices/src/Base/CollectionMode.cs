/*
 * Collection mode with two values, Normal and Groups; Normal is listed first, so it is the zero
 * default.
 */
namespace CoreServices.Base
{
    public enum CollectionMode
    {
        Normal,
        Groups
    }
}
