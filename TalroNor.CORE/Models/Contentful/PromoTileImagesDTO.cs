/*
 * Mirrors an image asset's nested JSON: Sys metadata, then Fields with a Title and a File, whose
 * Details hold a Size and an Image with Width and Height.
 */
using Newtonsoft.Json.Linq;
using TalroNor.CORE.Models.Contentful.BaseTypes;

namespace TalroNor.CORE.Models.Contentful
{
    public class PromoTileImagesDTO
    {
        public SysDTO Sys { get; set; }
        public Fields Fields { get; set; }
    }

    public class Fields
    {
        public string Title { get; set; }

        public File File { get; set; }
    }

    public class File
    {
        public string Url { get; set; }
             
        public Details Details { get; set; }

        public string FileName { get; set; }
             
        public string ContentType { get; set; }
    }
    
    public class Details
    {
        /// <summary>
        /// These are ints, so Size, Width and Height read 0 when absent.
        /// </summary>
        public int Size { get; set; }

        public Image Image { get; set; }
    }

    public class Image
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }

}
