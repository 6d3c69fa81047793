/*
 * Declares generic local storage by item type. Get and Delete need the key type named as well, as
 * in Get<T, int>(5).
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Storage
{
	public interface ILocalStorageService
	{
		Task<IEnumerable<T>> FindAll<T>();
		Task<T> Get<T, TPrimaryKey>(TPrimaryKey primaryKey);
		Task<bool> Add<T>(T item);
		Task<bool> Add<T>(IEnumerable<T> items);
        Task<bool> Update<T>(T item);
        Task<bool> Delete<T, TPrimaryKey>(TPrimaryKey primaryKey);
        Task Clear<T>();
	}
}
