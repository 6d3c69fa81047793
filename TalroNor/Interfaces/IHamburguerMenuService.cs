/*
 * Builds the menu asynchronously as a list of MenuItem models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.CORE.Models.HamburguerMenu;

namespace TalroNor.Interfaces
{
    public interface IHamburguerMenuService
    {
        Task<List<MenuItem>> FillMenu();
    }
}
