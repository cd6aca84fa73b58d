/*
 * Links a version number to a branch id, with optional objects for the StorageVersionManager and
 * Branch on either side. The two-key constructor sets the keys. The longer constructor chains to
 * it, then hands the objects to Update, which keeps current values for null arguments.
 */
namespace Sellerix.Storage.DAL.Models
{
    public class VersionBranchReference
    {
        public int                      Version                 { get; set; }
        public int                      BranchId                { get; set; }
        
        public virtual StorageVersionManager StorageVersionManagers { get; set; }
        public virtual Branch                Branch                { get; set; }

        public VersionBranchReference() {}

        public VersionBranchReference(int version, int branchId)
        {
            Version = version;
            BranchId = branchId;
        }


        public VersionBranchReference(int version, int branchId,
            StorageVersionManager storageVersionManagers = null, Branch branch = null) : this(version, branchId)
        {
            Update(storageVersionManagers, branch);
        }

        /// <summary>
        /// Only the linked objects change here; Version and BranchId keep the values the
        /// constructor set.
        /// </summary>
        public void Update(
            StorageVersionManager storageVersionManagers = null, Branch branch = null)
        {
            if (storageVersionManagers != null) StorageVersionManagers = storageVersionManagers;
            if (branch != null) Branch = branch;
        }
    }
}
