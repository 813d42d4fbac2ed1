/*
 * Declares one method that receives a deal and a file path for the implementer to share.
 */
using System;
using CyveTix.Model;

namespace CyveTix.Interfaces
{
    public interface iInstagramSharing
    {
        void OpenInstagram(Deal deal, String filePath);
    }
}
