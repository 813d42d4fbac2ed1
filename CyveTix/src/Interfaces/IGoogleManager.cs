/*
 * Declares sign-in and sign-out, with login reporting its result through a callback receiving a
 * user and string.
 */
using System;
using CyveTix.Model;

namespace CyveTix.Interfaces
{
    public interface IGoogleManager
    {
        void Login(Action<GoogleUser, string> OnLoginComplete);
        void Logout();
    }
}
