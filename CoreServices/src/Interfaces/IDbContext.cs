/*
 * Mirrors the DbContext members the code uses: typed DbSet access, synchronous and async
 * SaveChanges that return an int count, and Dispose.
 */
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace CoreServices.Interfaces
{
    public interface IDbContext
    {
        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        int SaveChanges();

        Task<int> SaveChangesAsync(System.Threading.CancellationToken cancellationToken = default);

        void Dispose();
    }
}
