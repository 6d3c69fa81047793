// Stand-in for MimeSharp.Mime: the MIME type of a file name, looked up in MimeTypesMap.
using HeyRed.Mime;

namespace MimeSharp
{
    public static class Mime
    {
        public static string Lookup(string fileName) => MimeTypesMap.GetMimeType(fileName);
    }
}
