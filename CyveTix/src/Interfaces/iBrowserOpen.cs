/*
 * Declares one method that takes an address string for the implementer to open.
 */
using System;

namespace CyveTix.Interfaces
{
    public interface iBrowserOpen
    {
        void OpenBrowser(String address);
    }
}
