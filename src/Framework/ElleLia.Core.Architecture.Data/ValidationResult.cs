/*
 * Immutable message describing one problem reported by an element's validation.
 */
namespace ElleLia.Core.Architecture.Data
{
    public class ValidationResult
    {
        public ValidationResult(string p_message)
        {
            Message = p_message;
        }

        public string Message { get; }
    }
}
