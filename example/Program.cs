/*
 * Seeds a storage model into an in-memory SQLite database with one context and prints it back
 * through a second one. The first context creates the schema, adds everything and saves in one
 * call. The second starts with an empty tracker, so what it prints comes from the database.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Sellerix.Storage.DAL;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Models.Enums;
using System;
using System.Linq;

// One in-memory SQLite database, kept open so that a second StorageContext reads what the first saved.
using var connection = new SqliteConnection("Data Source=:memory:");
connection.Open();
var options = new DbContextOptionsBuilder<StorageContext>().UseSqlite(connection).Options;
// Unix seconds cast to int; every Created and Updated value below uses it.
var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

using (var db = new StorageContext(options))
{
    db.Database.EnsureCreated();

    var root = new Branch(null, "main", true, now, now, "release", BranchTypeEnum.Public,
        options: new BranchOptions(0, 10, "#FFFFFF", "#000000"),
        branchCreator: new BranchCreator(0, Guid.NewGuid(), now),
        applicationUserBranchRoles: new[] { new ApplicationUserBranchRole(0, "app-user-1", "Alice", BranchRole.View | BranchRole.Edit) });
    // The child passes null as its parent id and is tied to root only by reference, and that link
    // is what leaves root as the one branch with no ParentId in the query below.
    var child = new Branch(null, "feature", true, now, now, "draft", BranchTypeEnum.Private, parentBranch: root);

    db.Add(new StorageVersion(Guid.NewGuid(), now, "first save",
        storagePairs: new[] { new StoragePair(1, 0, new byte[] { 1, 2 }), new StoragePair(2, 0, new byte[] { 3 }) },
        branches: new[] { root }));
    db.Add(child);
    // User 42 is given branch id 0 but also the child itself, so the saved row points at the
    // child.
    db.Add(new GameUserBranch(42, 0, now, child));
    db.Add(new StorageInfo(1, 1, 0, "grid one"));
    db.SaveChanges();
}

using (var db = new StorageContext(options))
{
    // Options and BranchCreator are printed below without an Include of their own.
    var root = db.Set<Branch>().Include(b => b.ChildrenBranches).Include(b => b.Versions).Single(b => b.ParentId == null);
    Console.WriteLine($"branch {root.Name} ({root.Type}): weight {root.Options.Weight}, colors {root.Options.ForegroundColor}/{root.Options.BackgroundColor}, creator {root.BranchCreator?.CreatorId}");
    Console.WriteLine($"  children: {string.Join(", ", root.ChildrenBranches!.Select(b => b.Name))}");
    foreach (var version in root.Versions!)
        Console.WriteLine($"  version {version.Id}: {version.Reason}");

    var pairs = db.Set<StoragePair>().OrderBy(p => p.Key).ToList();
    foreach (var pair in pairs)
        Console.WriteLine($"pair {pair.Key} @ version {pair.Version}: {BitConverter.ToString(pair.Value)}");
    // Pair 1 was saved as 01-02, so comparing it with 01-03 reports a change.
    Console.WriteLine($"pair 1 changed against 01-03: {pairs[0].IsChanged(new byte[] { 1, 3 })}");

    var gameUser = db.Set<GameUserBranch>().Include(g => g.Branch).Single(g => g.UserId == 42);
    Console.WriteLine($"game user {gameUser.UserId} is on branch {gameUser.Branch.Name}");

    foreach (var role in db.Set<ApplicationUserBranchRole>())
        Console.WriteLine($"user {role.ApplicationUserName} on branch {role.BranchId}: {role.Roles}");

    // Find needs key values whose types match the key properties, hence the long and byte casts.
    Console.WriteLine($"storage info: {db.Set<StorageInfo>().Find(1L, (byte)1, (byte)0)?.Text}");
}
