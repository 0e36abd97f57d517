/* Stand-in for the Prirorio framework: model builder options, configure and conventions. */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Options;

namespace Prirorio.EntityFrameworkCore.Modeling;

public class DbContextModelBuilderOptions<TDbContext>
{
    public string? DbTablePrefix { get; set; }

    public string? DbSchema { get; set; }
}

public abstract class DbContextModelBuilderConfigure<TDbContext>(IOptions<DbContextModelBuilderOptions<TDbContext>> options)
{
    protected DbContextModelBuilderOptions<TDbContext> Options { get; } = options.Value;

    public abstract void Configure(ModelBuilder builder);
}

public static class PrirorioModelBuilderExtensions
{
    public static Dictionary<Type, Action<object>> ObjectExtensions { get; } = new();

    public static void ConfigureByConvention(this EntityTypeBuilder builder)
    {
        builder.HasKey("Id");
    }

    public static void ApplyObjectExtensionMappings(this EntityTypeBuilder builder)
    {
        ObjectExtensions.GetValueOrDefault(builder.Metadata.ClrType)?.Invoke(builder);
    }

    public static void TryConfigureObjectExtensions<TDbContext>(this ModelBuilder builder)
    {
        ObjectExtensions.GetValueOrDefault(typeof(TDbContext))?.Invoke(builder);
    }
}
