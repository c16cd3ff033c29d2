using System;
using System.IO;

namespace XmlValidator.Example
{
    /// <summary>
    /// Does a native caller's part: calls one export with the arguments as given and prints its
    /// answer. The XSD argument is passed on unchanged, so a relative path gives the code's -300.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var content = args.Length == 3 && args[0] == "--content";
            if (args.Length != 2 && !content)
            {
                Console.Error.WriteLine("usage: [--content] DOC.xml SCHEMA.xsd");
                return 2;
            }

            Exports.Result result;
            var status = content
                ? Exports.ValidateFileContent(File.ReadAllText(args[1]), args[2], out result)
                : Exports.ValidateFilePath(args[0], args[1], out result);
            Console.WriteLine("return value: " + status);
            Console.WriteLine("status code: " + result.StatusCode);
            Console.WriteLine("line: " + result.LineNumber);
            Console.WriteLine("position: " + result.LinePosition);
            Console.WriteLine("message: " + result.Message);
            Console.WriteLine("source URI: " + result.SourceUri);
            return 0;
        }
    }
}
