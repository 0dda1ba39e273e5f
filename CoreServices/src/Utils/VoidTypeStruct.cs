namespace CoreServices.Utils
{
    /// <summary>
    /// Result type of a TaskCompletionSource that carries no value.
    /// </summary>
    internal struct VoidTypeStruct
    {
    }
}
