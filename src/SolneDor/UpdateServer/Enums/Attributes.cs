using System;
using System.Reflection;

namespace SolneDor.UpdateServer.Enums
{
    /// <summary>
    /// Name of the feature that a Feature value requests from the update server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FeatureNameAttribute : Attribute
    {
        public string Name { get; }

        public FeatureNameAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Part of a patch file name that belongs to a feature, for one Oem variant or for all (UNSPECIFIC).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PatchFileNameAttribute : Attribute
    {
        public string FileName { get; }
        public Oem Oem { get; }

        public PatchFileNameAttribute(string fileName, Oem oem)
        {
            FileName = fileName;
            Oem = oem;
        }
    }

    /// <summary>
    /// Product name of an Oem variant.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ProductNameAttribute : Attribute
    {
        public string Name { get; }

        public ProductNameAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Start of the update package file names of an Oem variant.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class UpdateFileNameAttribute : Attribute
    {
        public string FileName { get; }

        public UpdateFileNameAttribute(string fileName)
        {
            FileName = fileName;
        }
    }

    /// <summary>
    /// Licence key file name of an Oem variant.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class KeyFileNameAttribute : Attribute
    {
        public string FileName { get; }

        public KeyFileNameAttribute(string fileName)
        {
            FileName = fileName;
        }
    }

    public static class OemExtension
    {
        /// <summary>
        /// The UpdateFileName attribute of the given value.
        /// </summary>
        public static string GetUpdateFileName(Oem oem)
        {
            FieldInfo field = typeof(Oem).GetField(oem.ToString());
            return field.GetCustomAttribute<UpdateFileNameAttribute>().FileName;
        }
    }
}
