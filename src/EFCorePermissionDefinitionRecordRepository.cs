/*
 * Adds a lookup by name to the generic Guid-keyed EF Core repository for permission definition
 * records.
 */
using Prirorio.Domain.Repositories;
using Prirorio.Domain.Repositories.EntityFrameworkCore;
using Prirorio.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace Prirorio.PermissionManagement.EntityFrameworkCore;

public class EFCorePermissionDefinitionRecordRepository : EFCoreRepository<IPermissionManagementDbContext, PermissionDefinitionRecord, Guid>, IPermissionDefinitionRecordRepository
{
    public EFCorePermissionDefinitionRecordRepository(IDbContextProvider<IPermissionManagementDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    public async Task<PermissionDefinitionRecord?> FindByNameAsync(string name, CancellationToken cancellationToken = default)
    {
        // The Id ordering keeps the result deterministic. The unique index on Name allows at most
        // one match, and null is returned when there is none.
        return await (await GetDbSetAsync().ConfigureAwait(false))
            .OrderBy(x => x.Id)
            .FirstOrDefaultAsync(r => r.Name == name, cancellationToken)
            .ConfigureAwait(false);
    }
}
