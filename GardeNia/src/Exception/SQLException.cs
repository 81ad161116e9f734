/*
 * Exception that carries only a caller-supplied message and adds no members.
 */
namespace GardeNia.Exception
{
    public class SQLException : System.Exception
    {
        public SQLException(string message) : base(message)
        {
        }
    }
}
