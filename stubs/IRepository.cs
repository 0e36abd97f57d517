/* Stand-in for the Prirorio framework: the repository of an entity. */
namespace Prirorio.Domain.Repositories;

public interface IRepository<TEntity, TKey>
{
}
