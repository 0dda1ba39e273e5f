using System;
using System.Linq;
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    /// <summary>
    /// Generic repository keyed by int ids: a queryable of all items, lookup, deletes, and async
    /// add and update.
    /// </summary>
    public interface IRepository<T>: IDisposable
    {
        IQueryable<T> GetAll();

        T GetById(int id);

        void Delete(T entity);

        void DeleteById(int id);

        void DeleteAll();

        Task Add(T entity);

        Task Update(T entity);
    }
}
