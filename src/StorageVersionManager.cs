/*
 * Holds one version record: a user Guid, an integer Created value, a reason text, and collections
 * of storage pairs, branches and version-branch links. The full constructor passes every argument
 * through Update, so both follow the same null-means-keep rule. Because the constructor's userId
 * and created are not nullable, it always sets both.
 */
using System;
using System.Collections.Generic;

namespace Sellerix.Storage.DAL.Models
{
    public class StorageVersionManager
    {
        public int                              Id                      { get; set; }
        public Guid                             UserId                  { get; set; }
        public int                              Created                 { get; set; }
        public string                           Reason                  { get; set; }
        
        public virtual ICollection<StoragePair> StoragePairs            { get; set; }
        public virtual ICollection<Branch>      Branches                { get; set; }

        public virtual ICollection<VersionBranchReference> VersionBranchReferences { get; set; }

        public StorageVersionManager() {}

        public StorageVersionManager(Guid userId, int created, string reason,
            ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null, ICollection<Branch> branches = null) : this()
        {
            Update(userId, created, reason, storagePairs, versionBranchReferences, branches);
        }

        /// <summary>
        /// A null argument is skipped, so a caller changes only the fields it passes. As a result,
        /// null can never clear Reason or a collection: Update(reason: null) leaves Reason
        /// unchanged. The nullable Guid and int let UserId and Created be omitted in the same way.
        /// </summary>
        public void Update(
            Guid? userId = null,
            int? created = null,
            string reason = null,
            ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null, ICollection<Branch> branches = null)
        {
            if (userId != null) UserId = userId.Value;
            if (created != null) Created = created.Value;
            if (reason != null) Reason = reason;
            
            if (storagePairs != null) StoragePairs = storagePairs;
            if (versionBranchReferences != null) VersionBranchReferences = versionBranchReferences;
            if (branches != null) Branches = branches;
        }
    }
}
