/*
 * A plain string key and string value pair without behavior.
 */
namespace TalroNor.Common.DTOs
{
    public class StoredValueDTO
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
