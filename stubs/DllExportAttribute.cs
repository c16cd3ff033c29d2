// Stand-in for the UnmanagedExports package's DllExport attribute, which no registry here serves.
// It only carries the export name and calling convention; this build writes no native export
// table, so here the exports are reached as managed calls.
using System;
using System.Runtime.InteropServices;

namespace RGiesecke.DllExport
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class DllExportAttribute : Attribute
    {
        public DllExportAttribute(string exportName)
        {
            ExportName = exportName;
        }

        public string ExportName { get; }

        public CallingConvention CallingConvention { get; set; }
    }
}
