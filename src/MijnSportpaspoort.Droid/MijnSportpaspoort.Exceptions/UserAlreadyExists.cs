/*
 * Thrown by registration when the server reports an existing user.
 */
using System;

namespace MijnSportpaspoort.Exceptions
{
    public class UserAlreadyExists : Exception
    {

    }
}
