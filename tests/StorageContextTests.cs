/*
 * xUnit tests that round-trip the storage entities through a private in-memory SQLite database and
 * check the mapped keys, links and constraints. xUnit builds a new instance per test, so each test
 * gets its own open connection and a schema made in the constructor, and disposing the connection
 * discards that database. Saved writes through one short-lived context and the test then reads
 * through another, so assertions see stored rows rather than tracked objects. A rejected insert
 * surfaces as DbUpdateException.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Sellerix.Storage.DAL.Tests;

public sealed class StorageContextTests : IDisposable
{
    /// <summary>
    /// The in-memory database exists only while this connection stays open, so it is opened in the
    /// constructor and closed only in Dispose.
    /// </summary>
    private readonly SqliteConnection _connection = new("Data Source=:memory:");
    private readonly DbContextOptions<StorageContext> _options;

    public StorageContextTests()
    {
        _connection.Open();
        _options = new DbContextOptionsBuilder<StorageContext>().UseSqlite(_connection).Options;
        using var db = NewContext();
        db.Database.EnsureCreated();
    }

    public void Dispose() => _connection.Dispose();

    private StorageContext NewContext() => new(_options);

    private static Branch NewBranch(string name, Branch? parent = null)
        => new(null, name, true, 100, 100, "tag", BranchTypeEnum.Public, parentBranch: parent);

    /// <summary>
    /// Returns the same instance after SaveChanges, so store-generated keys such as Id can be used
    /// by later steps.
    /// </summary>
    private T Saved<T>(T entity) where T : class
    {
        using var db = NewContext();
        db.Add(entity);
        db.SaveChanges();
        return entity;
    }

    [Fact]
    public void EnsureCreated_MakesTheConfiguredTables()
    {
        using var command = _connection.CreateCommand();
        command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
        using var reader = command.ExecuteReader();
        var tables = new List<string>();
        while (reader.Read())
            tables.Add(reader.GetString(0));

        // Superset lets the schema hold tables beyond these nine.
        Assert.Superset(new HashSet<string>
        {
            "Branches", "BranchesOptions", "BranchCreators", "BranchVersions", "StorageVersions",
            "StoragePairs", "GameUserBranches", "ApplicationUserBranchRoles", "StorageInformation",
        }, new HashSet<string>(tables));
    }

    [Fact]
    public void BranchTree_IsReadBackWithAutoIncludedOptionsAndCreator()
    {
        var creator = Guid.NewGuid();
        var root = NewBranch("main");
        root.Update(options: new BranchOptions(0, 7, "#FFF", "#000"), branchCreator: new BranchCreator(0, creator, 100));
        // Saving the child also inserts root, reached through the child's parent reference.
        Saved(NewBranch("feature", root));

        using var db = NewContext();
        var read = db.Set<Branch>().Include(b => b.ChildrenBranches).Single(b => b.Name == "main");
        Assert.Equal(7, read.Options.Weight);
        Assert.Equal(creator, read.BranchCreator!.CreatorId);
        var child = Assert.Single(read.ChildrenBranches!);
        Assert.Equal("feature", child.Name);
        // The query's single context resolves both ends to one tracked root object.
        Assert.Same(read, child.ParentBranch);
    }

    [Fact]
    public void StoragePairs_AreReadByKey_AndOneValuePerKeyAndVersion()
    {
        // The pairs are built with version 0 and take the saved version's Id through the
        // storagePairs list, which the query below relies on.
        var version = Saved(new StorageVersion(Guid.NewGuid(), 100, "save",
            storagePairs: new[] { new StoragePair(1, 0, new byte[] { 1 }), new StoragePair(2, 0, new byte[] { 2 }) }));

        using (var db = NewContext())
        {
            var pair = db.Set<StoragePair>().Single(p => p.Version == version.Id && p.Key == 2);
            Assert.Equal(new byte[] { 2 }, pair.Value);
        }

        // A second pair with key 2 in the same version must be rejected by the database.
        Assert.Throws<DbUpdateException>(() => Saved(new StoragePair(2, version.Id, new byte[] { 3 })));
    }

    [Fact]
    public void VersionBranches_MakeBranchVersionRows_AndBranchReadsItsVersions()
    {
        var branch = NewBranch("main");
        // The branch is inserted through the version, and one BranchVersion row links the two.
        var version = Saved(new StorageVersion(Guid.NewGuid(), 100, "linked", branches: new[] { branch }));

        using var db = NewContext();
        var link = Assert.Single(db.Set<BranchVersion>());
        Assert.Equal((version.Id, branch.Id), (link.Version, link.BranchId));
        var read = db.Set<Branch>().Include(b => b.Versions).Single();
        Assert.Equal("linked", Assert.Single(read.Versions!).Reason);
    }

    [Fact]
    public void GameUserBranch_HasOneRowPerUser_AndUpdateMovesTheUser()
    {
        var first = Saved(NewBranch("first"));
        var second = Saved(NewBranch("second"));
        Saved(new GameUserBranch(42, first.Id, 100));

        using (var db = NewContext())
        {
            // Find looks the row up by user id alone, as a long, and Update moves it to the second
            // branch.
            db.Set<GameUserBranch>().Find(42L)!.Update(second.Id);
            db.SaveChanges();
        }

        using (var db = NewContext())
        {
            var row = Assert.Single(db.Set<GameUserBranch>());
            Assert.Equal(second.Id, row.BranchId);
        }
        // A second row for user 42 breaks the key and is rejected.
        Assert.Throws<DbUpdateException>(() => Saved(new GameUserBranch(42, first.Id, 200)));
    }

    [Fact]
    public void ApplicationUserRoles_ViewAndEdit_AreReadBackAsBothFlags()
    {
        var branch = Saved(NewBranch("main"));
        Saved(new ApplicationUserBranchRole(branch.Id, "user-1", "Alice", BranchRole.View | BranchRole.Edit));

        using var db = NewContext();
        // Find takes the branch id first, then the application user id.
        var role = db.Set<ApplicationUserBranchRole>().Find(branch.Id, "user-1")!;
        Assert.True(role.Roles.HasFlag(BranchRole.View));
        Assert.True(role.Roles.HasFlag(BranchRole.Edit));
        Assert.False(role.Roles.HasFlag(BranchRole.Wipe));
    }

    [Fact]
    public void StorageInfo_IsFoundByGridKeyTypeAndIndex()
    {
        Saved(new StorageInfo(5, 1, 0, "zero"));
        // Same grid key and type as the row above; only the index differs, so both rows coexist.
        Saved(new StorageInfo(5, 1, 1, "one"));

        using var db = NewContext();
        Assert.Equal("one", db.Set<StorageInfo>().Find(5L, (byte)1, (byte)1)!.Text);
    }

    [Fact]
    public void OlderStorageBranchUser_ForeignKeyTargetsTheLongStorageBranchKey()
    {
        // Builds a bare model with SQLite conventions and only StorageBranchUser configured, so
        // the foreign key found comes from conventions rather than from StorageContext.
        var model = new ModelBuilder(SqliteConventionSetBuilder.Build());
        model.Entity<StorageBranchUser>().HasKey(e => new { e.StorageBranchId, e.UserId });
        var key = model.FinalizeModel().FindEntityType(typeof(StorageBranchUser))!.GetForeignKeys().Single();
        Assert.Equal(nameof(StorageBranch.Id), key.PrincipalKey.Properties.Single().Name);
    }

    /// <summary>
    /// Cases: two nulls are unchanged, a null on either side is a change, equal contents are
    /// unchanged and a differing last byte is a change.
    /// </summary>
    [Theory]
    [InlineData(null, null, false)]
    [InlineData(new byte[] { 1 }, null, true)]
    [InlineData(null, new byte[] { 1 }, true)]
    [InlineData(new byte[] { 1, 2 }, new byte[] { 1, 2 }, false)]
    [InlineData(new byte[] { 1, 2 }, new byte[] { 1, 3 }, true)]
    public void IsChanged_ComparesBytesAndNulls(byte[]? value, byte[]? bytes, bool changed)
        => Assert.Equal(changed, new StoragePair { Value = value! }.IsChanged(bytes!));

    [Fact]
    public void Update_KeepsCurrentValuesForNullArguments()
    {
        var branch = new Branch(3, "main", true, 100, 200, "tag", BranchTypeEnum.Private);
        // Only updated is passed, so every other field must keep its constructor value.
        branch.Update(updated: 300);

        Assert.Equal((3, "main", true, 100, 300, "tag", BranchTypeEnum.Private),
            (branch.ParentId, branch.Name, branch.IsActive, branch.Created, branch.Updated, branch.Tags, branch.Type));
    }
}
