/*
 * A single parameterless call, ForceDissmiss, for keyboard handling on the platform.
 */
namespace TalroNor.Interfaces
{
    public interface IKeyboardService
    {
        void ForceDissmiss();
    }
}
