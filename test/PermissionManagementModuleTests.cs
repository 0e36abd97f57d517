/* Tests of the module as a host joins it, on an in-memory SQLite database. */
using Prirorio.Domain.Repositories;
using Prirorio.Modules;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Prirorio.PermissionManagement.EntityFrameworkCore.Tests;

public class PermissionManagementModuleTests
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so every Fact gets its own scope,
    /// context and empty database.
    /// </summary>
    private readonly IServiceScope _scope;
    private readonly PermissionManagementDbContext _db;

    public PermissionManagementModuleTests()
    {
        // An in-memory SQLite database lasts only while a connection to it is open. Opening it
        // here and passing the connection itself, not a connection string, keeps the schema and
        // rows alive across every operation in the test.
        var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        var services = new ConfigureServiceContext();
        services.ConfigureDbContext<PermissionManagementDbContext>(o => o.UseSqlite(connection));
        new PrirorioPermissionManagementEntityFrameworkCoreModule().ConfigureService(services);
        _scope = services.BuildServiceProvider().CreateScope();
        _db = _scope.ServiceProvider.GetRequiredService<PermissionManagementDbContext>();
        _db.Database.EnsureCreated();
    }

    private static PermissionDefinitionRecord Definition(string name)
    {
        return new PermissionDefinitionRecord { GroupName = "Users", Name = name, DisplayName = name };
    }

    private static PermissionGrant Grant(Guid tenantId, string name)
    {
        return new PermissionGrant { TenantId = tenantId, Name = name, ProviderName = "R", ProviderKey = "admin" };
    }

    /// <summary>
    /// Clearing the change tracker detaches the refused entity; otherwise it would stay Added and
    /// make the next SaveChanges fail again.
    /// </summary>
    private void AssertRefused(object entity)
    {
        _db.Add(entity);
        Assert.Throws<DbUpdateException>(() => _db.SaveChanges());
        _db.ChangeTracker.Clear();
    }

    [Fact]
    public void Creates_the_prefixed_tables()
    {
        // SqlQueryRaw of a scalar type reads a column named Value, hence the alias. Order() makes
        // the comparison independent of the order in which SQLite lists the tables.
        var tables = _db.Database.SqlQueryRaw<string>("SELECT name AS Value FROM sqlite_master WHERE type = 'table'").ToList();
        Assert.Equal(["PrirorioPermissionGrants", "PrirorioPermissionGroups", "PrirorioPermissions"], tables.Order());
    }

    [Fact]
    public void Database_refuses_duplicate_names_and_grants_and_a_missing_name()
    {
        var tenantId = Guid.NewGuid();
        // The first save must succeed so that each later insert conflicts with a stored row.
        _db.AddRange(Definition("Users.Create"), Grant(tenantId, "Users.Create"));
        _db.SaveChanges();
        AssertRefused(Definition("Users.Create"));
        AssertRefused(Grant(tenantId, "Users.Create"));
        // null! gets past the compiler, but the Name column refuses it.
        AssertRefused(Grant(tenantId, null!));
    }

    [Fact]
    public async Task FindByNameAsync_returns_the_named_record_or_null()
    {
        var create = Definition("Users.Create");
        // Putting the sought record between two others means the lookup must match on the name,
        // not simply return the first row.
        _db.AddRange(Definition("Users.Delete"), create, Definition("Users.Update"));
        await _db.SaveChangesAsync();
        // The dedicated repository replaces the default.
        var repository = (IPermissionDefinitionRecordRepository)_scope.ServiceProvider.GetRequiredService<IRepository<PermissionDefinitionRecord, Guid>>();
        // The Id compared here is the one filled in on create during the save. The cast above
        // throws if the resolved repository does not implement
        // IPermissionDefinitionRecordRepository.
        Assert.Equal(create.Id, (await repository.FindByNameAsync("Users.Create"))?.Id);
        // No Users.Read record was added, so null is expected.
        Assert.Null(await repository.FindByNameAsync("Users.Read"));
    }
}
