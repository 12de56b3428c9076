/*
 * Exception type that only passes its message on to Exception.
 */
using System;

namespace MijnSportpaspoort.Exceptions
{
    public class UnableToRefreshToken : Exception
    {
        public UnableToRefreshToken(string message) : base(message)
        {
        }
    }
}
