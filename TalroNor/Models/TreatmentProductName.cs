/*
 * Wraps a single treatment product name string.
 */
namespace TalroNor.Models
{
    public class TreatmentProductName
    {
        public string Name { get; set; }
    }
}
