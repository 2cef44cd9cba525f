/*
 * Parameterless exception type for buffer underflow; it carries no message.
 */
using System;

namespace com.bridara.common
{
    public class BufferUnderflowException : Exception
    {
        public BufferUnderflowException() { }
    }
}
