/*
 * Deletes the picture given by _myMergedPhoto for a paxId.
 */
namespace TalroNor.Interfaces
{
    public interface IPictureService
    {
        void DeletePicture(string _myMergedPhoto, string paxId);
    }
}
