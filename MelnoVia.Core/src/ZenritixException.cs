/*
 * An exception carrying only a message, with no members beyond its base.
 */
using System;

namespace MelnoVia.Core
{
    public class ZenritixException : Exception
    {
        public ZenritixException(string message) : base(message)
        {
        }
    }
}
