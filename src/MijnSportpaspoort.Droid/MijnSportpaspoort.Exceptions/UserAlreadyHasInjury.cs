/*
 * Thrown by injury reporting when an open injury already exists.
 */
using System;

namespace MijnSportpaspoort.Exceptions
{
    public class UserAlreadyHasInjury : Exception
    {

    }
}
