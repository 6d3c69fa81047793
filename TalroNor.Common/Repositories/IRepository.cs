/*
 * Declares asynchronous create, read, update and delete over items of type T, keyed by an untyped
 * object primary key, with each change reporting its outcome as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.Common.Repositories
{
    public interface IRepository<T>
    {
        Task<IEnumerable<T>> FindAll();
        Task<T> Get(object primaryKey);
        Task<bool> Add(T item);
        Task<bool> Add(IEnumerable<T> items);
        Task<bool> Update(T item);
        Task<bool> Delete(object primaryKey);
        Task<bool> DeleteAll();
    }
}
