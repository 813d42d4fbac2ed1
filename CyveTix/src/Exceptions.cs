using System;

namespace CyveTix
{
    /// <summary>
    /// The member's e-mail address is not verified yet (the server answered 412).
    /// </summary>
    public class UnVerifiedEmailIdException : Exception
    {
        public UnVerifiedEmailIdException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The member's account is no longer active.
    /// </summary>
    public class InActiveUserException : Exception
    {
        public InActiveUserException() : base("The user is not active.")
        {
        }
    }
}
