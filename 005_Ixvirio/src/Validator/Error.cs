/*
 * Plain holder for one validation error: a numeric id and its message.
 */
namespace Ixvirio.Validator
{
    public class Error
    {
        public int ErrorId { get; set; }
        public string Message { get; set; }
    }
}
