// A plain stand-in for Revit's API (Autodesk.Revit.Attributes, .Exceptions, .ApplicationServices):
// Revit is the host program and no registry serves it. Only what the add-in names.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// The mode is dropped here, while Revit reads it.
        /// </summary>
        public TransactionAttribute(TransactionMode mode) { }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application { }
}
