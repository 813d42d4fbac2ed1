/*
 * Declares one method that receives a number as a string for the implementer to open.
 */
using System;

namespace CyveTix.Interfaces
{
    public interface iPhonePadSharing
    {
        void OpenPhonePad(String number);
    }
}
