/* Stand-in for the Prirorio framework: a repository over the DbSet of a provided context. */
using Prirorio.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace Prirorio.Domain.Repositories.EntityFrameworkCore;

public class EFCoreRepository<TDbContext, TEntity, TKey>(IDbContextProvider<TDbContext> dbContextProvider) : IRepository<TEntity, TKey>
    where TDbContext : IEfCoreDbContext
    where TEntity : class
{
    protected async Task<DbSet<TEntity>> GetDbSetAsync()
    {
        return (await dbContextProvider.GetDbContextAsync().ConfigureAwait(false)).Set<TEntity>();
    }
}
