namespace com.bridara.common
{
    /// <summary>
    /// Two values kept together, e.g. a parse result code and the packet it found.
    /// </summary>
    public class Pair<A, B>
    {
        public A first;
        public B second;

        public Pair(A first, B second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
