/*
 * Holds the system user account linked to a participant: its user name and status code, with its
 * id, dates and password typed object.
 */
namespace ZalteRio.Models.NonAuthentication
{
    public class SysUserDTOResponse
    {
        public object sysUserId { get; set; }
        public int paxId { get; set; }
        public string sysUserName { get; set; }
        public object statusDate { get; set; }
        public string statusTypeCode { get; set; }
        public object sysUserPasswordDate { get; set; }
        public object password { get; set; }
    }
}
