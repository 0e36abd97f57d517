/*
 * The permission management DbContext, whose model the injected model builder configure builds, and
 * the EF Core repositories of permission groups and grants, which add nothing to the generic one.
 */
using Prirorio.Domain.Repositories.EntityFrameworkCore;
using Prirorio.EntityFrameworkCore;
using Prirorio.EntityFrameworkCore.Modeling;
using Microsoft.EntityFrameworkCore;

namespace Prirorio.PermissionManagement.EntityFrameworkCore;

/// <summary>
/// The repositories take this interface rather than the concrete class, so they reach the sets only
/// through whatever IDbContextProvider hands them.
/// </summary>
public interface IPermissionManagementDbContext : IEfCoreDbContext
{
    DbSet<PermissionGroupDefinitionRecord> PermissionGroups { get; }

    DbSet<PermissionDefinitionRecord> Permissions { get; }

    DbSet<PermissionGrant> PermissionGrants { get; }
}

/// <summary>
/// The context holds no mapping rules of its own: keys, table names and column limits all come from
/// the injected configure. EF Core builds the model once per context type and caches it, so the
/// configure's options are read when the first instance is created and then apply to every later
/// one.
/// </summary>
public class PermissionManagementDbContext(
    DbContextOptions<PermissionManagementDbContext> options,
    DbContextModelBuilderConfigure<PermissionManagementDbContext> modelBuilderConfigure) : DbContext(options), IPermissionManagementDbContext
{
    /// <summary>
    /// Because these three DbSet properties sit on the context, EF Core's conventions add their
    /// entity types to the model before Configure runs.
    /// </summary>
    public DbSet<PermissionGroupDefinitionRecord> PermissionGroups => Set<PermissionGroupDefinitionRecord>();

    public DbSet<PermissionDefinitionRecord> Permissions => Set<PermissionDefinitionRecord>();

    public DbSet<PermissionGrant> PermissionGrants => Set<PermissionGrant>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilderConfigure.Configure(modelBuilder);
    }
}

/// <summary>
/// Neither repository adds members. Resolving either one needs an IDbContextProvider of the context
/// interface in the container.
/// </summary>
public class EFCorePermissionGroupDefinitionRecordRepository(IDbContextProvider<IPermissionManagementDbContext> dbContextProvider)
    : EFCoreRepository<IPermissionManagementDbContext, PermissionGroupDefinitionRecord, Guid>(dbContextProvider);

public class EFCorePermissionGrantRepository(IDbContextProvider<IPermissionManagementDbContext> dbContextProvider)
    : EFCoreRepository<IPermissionManagementDbContext, PermissionGrant, Guid>(dbContextProvider);
