using Microsoft.EntityFrameworkCore;

namespace Sellerix.Storage.DAL;

/// <summary>
/// The storage database: applies every entity configuration of this assembly. The caller hands in
/// the provider and connection through the options.
/// </summary>
public class StorageContext : DbContext
{
    public StorageContext(DbContextOptions<StorageContext> options) : base(options) { }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
        => modelBuilder.ApplyConfigurationsFromAssembly(typeof(StorageContext).Assembly);
}
