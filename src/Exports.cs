/*
 * Exposes the two validators in Utils as unmanaged stdcall exports for native callers. Each export
 * passes its wide-string arguments to the matching Utils method. It copies the managed outcome
 * into Result through fillResult. It also returns the status code, so a caller can branch on it
 * without reading the struct.
 */
using RGiesecke.DllExport;
using System.Runtime.InteropServices;

namespace XmlValidator
{
    public static class Exports
    {
        /// <summary>
        /// Mirrors Utils.ValidationResult field for field so fillResult can copy it directly.
        /// StatusCode is 0 on success and negative on failure. On success Message and SourceUri
        /// stay null.
        /// </summary>
        public struct Result
        {
            public int StatusCode;
            public int LineNumber;
            public int LinePosition;
            /// <summary>
            /// Message and SourceUri reach the native caller as BSTRs, not as plain character
            /// pointers.
            /// </summary>
            [MarshalAs(UnmanagedType.BStr)]
            public string Message;
            [MarshalAs(UnmanagedType.BStr)]
            public string SourceUri;
        }

        [DllExport("validate_file_path",
                    CallingConvention = CallingConvention.StdCall)]
        public static int ValidateFilePath(
            [MarshalAs(UnmanagedType.LPWStr)]string xml_file_path,
            [MarshalAs(UnmanagedType.LPWStr)]string xsd_file_path,
            [MarshalAs(UnmanagedType.Struct)] out Result result)
        {
            var validationResult = Utils.ValidateFilePath(xml_file_path, xsd_file_path);
            result = fillResult(validationResult);
            return result.StatusCode;
        }

        [DllExport("validate_file_content",
                    CallingConvention = CallingConvention.StdCall)]
        public static int ValidateFileContent(
            [MarshalAs(UnmanagedType.LPWStr)]string xml_file_content,
            [MarshalAs(UnmanagedType.LPWStr)]string xsd_file_path,
            [MarshalAs(UnmanagedType.Struct)] out Result result)
        {
            var validationResult = Utils.ValidateFileContent(xml_file_content, xsd_file_path);
            result = fillResult(validationResult);
            return result.StatusCode;
        }

        private static Result fillResult(Utils.ValidationResult validationResult)
        {
            return new Result
            {
                StatusCode = validationResult.StatusCode,
                LineNumber = validationResult.LineNumber,
                LinePosition = validationResult.LinePosition,
                Message = validationResult.Message,
                SourceUri = validationResult.SourceUri
            };
        }
    }
}
