/*
 * Generic carrier that pairs a success flag and a message with a typed result.
 */
namespace EvriMex.Core.Models
{
    public class BaseActionResult<T>
    {
        public bool Success { get; set; }

        public string DisplayMessage { get; set; }

        public T Result { get; set; }
    }
}
