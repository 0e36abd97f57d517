/* Stand-in for the Prirorio framework: modules and the host's service collection. */
using Microsoft.Extensions.DependencyInjection;

namespace Prirorio.Modules;

public interface IConfigureServiceContext : IServiceCollection
{
}

public class ConfigureServiceContext : ServiceCollection, IConfigureServiceContext
{
}

public abstract class PrirorioModule
{
    public virtual void ConfigureService(IConfigureServiceContext services)
    {
    }
}
