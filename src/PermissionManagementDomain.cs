/*
 * The permission records that the module maps, their column lengths, table prefix and schema,
 * and the definition repository.
 */
using Prirorio.Domain.Repositories;

namespace Prirorio.PermissionManagement;

/// <summary>
/// A grant ties a permission Name to a provider pair and an optional tenant. The module's tests
/// show that the database refuses a second grant with the same tenant, name and provider pair.
/// </summary>
public class PermissionGrant
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    /// <summary>
    /// The null! initializer only silences nullable warnings. A grant built without a Name still
    /// holds null, and the database refuses it on save.
    /// </summary>
    public string Name { get; set; } = null!;

    public string ProviderName { get; set; } = null!;

    public string ProviderKey { get; set; } = null!;
}

public class PermissionGroupDefinitionRecord
{
    public Guid Id { get; set; }

    public string Name { get; set; } = null!;

    public string DisplayName { get; set; } = null!;
}

public class PermissionDefinitionRecord
{
    public Guid Id { get; set; }

    public string GroupName { get; set; } = null!;

    /// <summary>
    /// FindByNameAsync looks definitions up by Name, and the database refuses duplicate names.
    /// </summary>
    public string Name { get; set; } = null!;

    public string? ParentName { get; set; }

    public string DisplayName { get; set; } = null!;

    public string? Providers { get; set; }

    public string? StateCheckers { get; set; }
}

/// <summary>
/// FindByNameAsync gives null, not an exception, when no definition has the name.
/// </summary>
public interface IPermissionDefinitionRecordRepository : IRepository<PermissionDefinitionRecord, Guid>
{
    Task<PermissionDefinitionRecord?> FindByNameAsync(string name, CancellationToken cancellationToken = default);
}

public static class PermissionGrantConstants
{
    public static class MaxLength
    {
        /// <summary>
        /// Grants, groups and definitions all allow 128 characters for Name, so any definition name
        /// that fits its own column also fits a grant's.
        /// </summary>
        public const int Name = 128;
        public const int ProviderName = 64;
        public const int ProviderKey = 64;
    }
}

public static class PermissionGroupDefinitionRecordConstants
{
    public static class MaxLength
    {
        public const int Name = 128;
        public const int DisplayName = 256;
    }
}

public static class PermissionDefinitionRecordConstants
{
    public static class MaxLength
    {
        public const int Name = 128;
        public const int DisplayName = 256;
        public const int Providers = 128;
        public const int StateCheckers = 256;
    }
}

public static class PrirorioPermissionManagementDbProperties
{
    /// <summary>
    /// The table names begin with this prefix, giving for example PrirorioPermissions.
    /// </summary>
    public const string DbTablePrefix = "Prirorio";
    /// <summary>
    /// A null schema names no schema, so the tables take the database's default.
    /// </summary>
    public const string? DbSchema = null;
}
