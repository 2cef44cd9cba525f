/*
 * Empty entry point; Main ignores its arguments and returns.
 */
namespace com.bridara.scapp.common
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
