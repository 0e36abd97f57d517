/* Stand-in for the Prirorio framework: DbContext registration, repositories and context provider. */
using Prirorio.Domain.Repositories;
using Prirorio.Domain.Repositories.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Prirorio.EntityFrameworkCore;

public interface IEfCoreDbContext
{
    DbSet<TEntity> Set<TEntity>() where TEntity : class;
}

public interface IDbContextProvider<TDbContext>
{
    Task<TDbContext> GetDbContextAsync();
}

public class ScopedDbContextProvider<TDbContext>(TDbContext dbContext) : IDbContextProvider<TDbContext>
{
    public Task<TDbContext> GetDbContextAsync()
    {
        return Task.FromResult(dbContext);
    }
}

public class PrirorioDbContextRegistrationOptions<TDbContext>(IServiceCollection services) where TDbContext : DbContext
{
    public void AddDefaultRepositories<TContextInterface>()
    {
        services.AddScoped(typeof(TContextInterface), sp => sp.GetRequiredService<TDbContext>());
        foreach (var type in typeof(TContextInterface).GetProperties().Select(p => p.PropertyType))
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DbSet<>))
            {
                var entity = type.GetGenericArguments()[0];
                var key = entity.GetProperty("Id")!.PropertyType;
                services.AddScoped(
                    typeof(IRepository<,>).MakeGenericType(entity, key),
                    typeof(EFCoreRepository<,,>).MakeGenericType(typeof(TContextInterface), entity, key));
            }
        }
    }

    public void AddRepository<TEntity, TRepository>()
    {
        foreach (var type in typeof(TRepository).GetInterfaces())
        {
            services.Replace(ServiceDescriptor.Scoped(type, typeof(TRepository)));
        }
    }
}

public static class PrirorioDbContextServiceCollectionExtensions
{
    public static void AddPrirorioDbContext<TDbContext>(
        this IServiceCollection services,
        Action<PrirorioDbContextRegistrationOptions<TDbContext>> configure) where TDbContext : DbContext
    {
        services.AddDbContext<TDbContext>();
        services.TryAddScoped(typeof(IDbContextProvider<>), typeof(ScopedDbContextProvider<>));
        configure(new PrirorioDbContextRegistrationOptions<TDbContext>(services));
    }
}
