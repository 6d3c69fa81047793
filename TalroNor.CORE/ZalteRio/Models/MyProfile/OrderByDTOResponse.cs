/*
 * Describes one sort key: the property name and whether ordering is ascending.
 */
namespace ZalteRio.Models.MyProfile
{
    public class OrderByDTOResponse
    {
        public bool ascending { get; set; }
        public string property { get; set; }
    }
}
