/*
 * Implements IHomePage with a ProfileCompleted that ignores the id it is given and returns null
 * instead of a task object.
 */
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models;
using ZalteRio.Models.MyProfile;
using System.Threading.Tasks;

namespace ZalteRio.MockServices
{
    public class MockHomePageService : IHomePage
    {
        public Task<int> ProfileCompleted(string PaxId)
        {
            return null;
        }
    }
}
