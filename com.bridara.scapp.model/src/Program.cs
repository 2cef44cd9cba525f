/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace com.bridara.scapp.model
{
    public class Program
    {
        public Program()
        {
        }
    }
}
