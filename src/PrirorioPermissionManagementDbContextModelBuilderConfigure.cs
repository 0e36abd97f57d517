/*
 * Applies the permission table mappings to the PermissionManagementDbContext model, taking the
 * table prefix and schema from the injected model builder options.
 */
using Prirorio.EntityFrameworkCore.Modeling;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Options;

namespace Prirorio.PermissionManagement.EntityFrameworkCore;

public class PrirorioPermissionManagementDbContextModelBuilderConfigure :
    DbContextModelBuilderConfigure<PermissionManagementDbContext>
{
    public PrirorioPermissionManagementDbContextModelBuilderConfigure(
        IOptions<DbContextModelBuilderOptions<PermissionManagementDbContext>> options) : base(options)
    {
    }

    public override void Configure(ModelBuilder builder)
    {
        // Either value may be null; a null prefix leaves bare table names and a null schema keeps
        // the database default.
        builder.ConfigurePermissionManagement(Options.DbTablePrefix, Options.DbSchema);
    }
}
