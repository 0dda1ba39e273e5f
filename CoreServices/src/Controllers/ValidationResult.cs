/*
 * Result of validating field values: Ok, or one of two failure kinds.
 */
namespace CoreServices.Controllers
{
    public enum ValidationResult
    {
        Ok,
        RequiredFieldsEmpty,
        FieldValueInvalid
    }
}
