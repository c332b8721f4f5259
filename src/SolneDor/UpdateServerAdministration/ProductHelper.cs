/*
 * Treats a name as an update package when it contains the update file name of one of three Oem
 * values. Null or blank names fail, and matching is case-sensitive.
 */
using System;
using System.Linq;
using SolneDor.UpdateServer.Enums;

namespace SolneDor.UpdateServerAdministration
{
    public static class ProductHelper
    {
        public static bool IsValidUpdateFilePackage(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }
            return fileName.Contains(OemExtension.GetUpdateFileName(Oem.CAYUGA))
                || fileName.Contains(OemExtension.GetUpdateFileName(Oem.ZALDALIA))
                || fileName.Contains(OemExtension.GetUpdateFileName(Oem.LANRATRA_VMS));
        }
    }
}
