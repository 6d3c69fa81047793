// Stand-in for SQLiteNetExtensions.Attributes.TextBlobAttribute.
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    // An Ignore attribute, so sqlite-net leaves the marked property out of the table; nothing
    // here copies it into the named text property.
    public class TextBlobAttribute : IgnoreAttribute
    {
        public TextBlobAttribute(string textProperty) { }
    }
}
