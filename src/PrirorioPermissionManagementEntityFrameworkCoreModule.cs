/*
 * Registers the permission management DbContext with its default repositories and with dedicated
 * EF Core repositories for groups, definitions and grants. It also sets the table prefix and
 * schema that the model builder configure class reads when it builds the model.
 */
using Prirorio.EntityFrameworkCore;
using Prirorio.EntityFrameworkCore.Modeling;
using Prirorio.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace Prirorio.PermissionManagement.EntityFrameworkCore;

public class PrirorioPermissionManagementEntityFrameworkCoreModule : PrirorioModule
{
    public override void ConfigureService(IConfigureServiceContext services)
    {
        services.AddPrirorioDbContext<PermissionManagementDbContext>(options =>
        {
            options.AddDefaultRepositories<IPermissionManagementDbContext>();

            options.AddRepository<PermissionGroupDefinitionRecord, EFCorePermissionGroupDefinitionRecordRepository>(); 
            options.AddRepository<PermissionDefinitionRecord, EFCorePermissionDefinitionRecordRepository>();
            options.AddRepository<PermissionGrant, EFCorePermissionGrantRepository>();
        });

        services.Configure<DbContextModelBuilderOptions<PermissionManagementDbContext>>(options =>
        {
            // Both values come from fixed properties, so every table mapped by
            // ConfigurePermissionManagement uses the same prefix and schema.
            options.DbTablePrefix = PrirorioPermissionManagementDbProperties.DbTablePrefix;
            options.DbSchema = PrirorioPermissionManagementDbProperties.DbSchema;
        });

        services.AddSingleton<DbContextModelBuilderConfigure<PermissionManagementDbContext>, PrirorioPermissionManagementDbContextModelBuilderConfigure>();
    }
}
