/* Stand-in for the Prirorio framework: argument checks. */
namespace Prirorio;

public static class Check
{
    public static T NotNull<T>(T value, string parameterName)
    {
        return value ?? throw new ArgumentNullException(parameterName);
    }
}
