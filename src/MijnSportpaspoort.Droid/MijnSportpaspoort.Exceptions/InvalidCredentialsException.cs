/*
 * Thrown by Login on any failed call; internal to its assembly.
 */
using System;

namespace MijnSportpaspoort.Exceptions
{
    class InvalidCredentialsException : Exception
    {

    }
}
