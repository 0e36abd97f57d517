/*
 * Maps permission grants, permission groups and permission definitions to tables that share one
 * prefix and schema. Each entity mapping runs in the same order: table name, the framework's
 * conventions, string length and required-column limits, indexes, and then object extension
 * mappings. The context-wide object extension setup runs once, after all three entities are
 * mapped.
 */
using Prirorio;
using Prirorio.EntityFrameworkCore.Modeling;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Prirorio.PermissionManagement.EntityFrameworkCore;

public static class PrirorioPermissionManagementDbContextModelBuilderExtensions
{
    public static void ConfigurePermissionManagement(
        this ModelBuilder builder,
        string? tablePrefix = null,
        string? schema = null)
    {
        Check.NotNull(builder, nameof(builder));

        builder.Entity<PermissionGrant>(b =>
        {
            // A null prefix concatenates as an empty string, so the table is then named just
            // PermissionGrants.
            b.ToTable(tablePrefix + "PermissionGrants", schema);

            b.ConfigureByConvention();

            b.Property(x => x.Name).HasMaxLength(PermissionGrantConstants.MaxLength.Name).IsRequired();
            b.Property(x => x.ProviderName).HasMaxLength(PermissionGrantConstants.MaxLength.ProviderName).IsRequired();
            b.Property(x => x.ProviderKey).HasMaxLength(PermissionGrantConstants.MaxLength.ProviderKey).IsRequired();

            // No two grants may share the same tenant, permission name, provider name and provider
            // key, so a duplicate grant is rejected by the database.
            b.HasIndex(x => new { x.TenantId, x.Name, x.ProviderName, x.ProviderKey }).IsUnique();

            b.ApplyObjectExtensionMappings();
        });

        builder.Entity<PermissionGroupDefinitionRecord>(b =>
        {
            b.ToTable(tablePrefix + "PermissionGroups", schema);

            b.ConfigureByConvention();

            b.Property(x => x.Name).HasMaxLength(PermissionGroupDefinitionRecordConstants.MaxLength.Name).IsRequired();
            b.Property(x => x.DisplayName).HasMaxLength(PermissionGroupDefinitionRecordConstants.MaxLength.DisplayName).IsRequired();

            b.HasIndex(x => new { x.Name }).IsUnique();

            b.ApplyObjectExtensionMappings();
        });

        builder.Entity<PermissionDefinitionRecord>(b =>
        {
            b.ToTable(tablePrefix + "Permissions", schema);

            b.ConfigureByConvention();

            // GroupName uses the group record's name length, so it can hold any name that the
            // group table accepts.
            b.Property(x => x.GroupName).HasMaxLength(PermissionGroupDefinitionRecordConstants.MaxLength.Name).IsRequired();
            b.Property(x => x.Name).HasMaxLength(PermissionDefinitionRecordConstants.MaxLength.Name).IsRequired();
            // Unlike Name and GroupName, ParentName is not marked required.
            b.Property(x => x.ParentName).HasMaxLength(PermissionDefinitionRecordConstants.MaxLength.Name);
            b.Property(x => x.DisplayName).HasMaxLength(PermissionDefinitionRecordConstants.MaxLength.DisplayName).IsRequired();
            b.Property(x => x.Providers).HasMaxLength(PermissionDefinitionRecordConstants.MaxLength.Providers);
            b.Property(x => x.StateCheckers).HasMaxLength(PermissionDefinitionRecordConstants.MaxLength.StateCheckers);

            b.HasIndex(x => new { x.Name }).IsUnique();
            // This index is not unique because many definitions share one group name. It supports
            // lookups by group.
            b.HasIndex(q => new { q.GroupName });

            b.ApplyObjectExtensionMappings();
        });

        builder.TryConfigureObjectExtensions<PermissionManagementDbContext>();
    }
}
