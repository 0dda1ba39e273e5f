/*
 * The three backend kinds the code names; Quality is the zero default.
 */
namespace CoreServices
{
    public enum SupportedBackends
    {
        Quality,
        Fieldapp,
        Work365
    }
}
