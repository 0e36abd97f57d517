/* A host's part: joins the module on SQLite and looks permission definitions up by name. */
#:project ../src/Prirorio.PermissionManagement.EntityFrameworkCore.csproj
#:package Microsoft.EntityFrameworkCore.Sqlite@10.0.15
#:property PublishAot=false
using Prirorio.Modules;
using Prirorio.PermissionManagement;
using Prirorio.PermissionManagement.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

var services = new ConfigureServiceContext();
// The options send the context to a SQLite file, example.db, which SQLite resolves against the
// working directory.
services.ConfigureDbContext<PermissionManagementDbContext>(o => o.UseSqlite("Data Source=example.db"));
new PrirorioPermissionManagementEntityFrameworkCoreModule().ConfigureService(services);
using var scope = services.BuildServiceProvider().CreateScope();
var db = scope.ServiceProvider.GetRequiredService<PermissionManagementDbContext>();
// EnsureCreated leaves an existing database unchanged, so deleting it first makes each run build
// the schema from the current model and start with no rows from earlier runs.
db.Database.EnsureDeleted();
db.Database.EnsureCreated();
Console.WriteLine(db.Database.GenerateCreateScript());
// Each command-line argument becomes a definition in group Users, displayed by its own name;
// repeating an argument makes the save throw, as the database refuses duplicate names.
db.Permissions.AddRange(args.Select(n => new PermissionDefinitionRecord { GroupName = "Users", Name = n, DisplayName = n }));
await db.SaveChangesAsync().ConfigureAwait(false);
var repository = scope.ServiceProvider.GetRequiredService<IPermissionDefinitionRecordRepository>();
// Users.Read is looked up as well, so with the arguments Users.Create the output is the new Id of
// Users.Create and then "Users.Read: not found".
foreach (var name in args.Append("Users.Read"))
{
    var record = await repository.FindByNameAsync(name).ConfigureAwait(false);
    Console.WriteLine($"{name}: {record?.Id.ToString() ?? "not found"}");
}
