/*
 * Join row linking a storage branch to a user, keyed by both ids. Constructors set the ids, then
 * Update attaches the branch object if one is given.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sellerix.Storage.DAL.Models
{
    public class StorageBranchUser
    {
        /// <summary>
        /// Composite key ordered branch then user; callers supply both values.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long StorageBranchId { get; set; }

        [Key]
        [Column(Order = 10)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long UserId { get; set; }

        [ForeignKey("StorageBranchId")]
        public virtual StorageBranch StorageBranch { get; set; }

        public StorageBranchUser()
        {
        }

        public StorageBranchUser(long storageBranchId, long userId)
        {
            StorageBranchId = storageBranchId;
            UserId = userId;
        }

        /// <summary>
        /// Calls with only two ids bind to the previous constructor instead.
        /// </summary>
        public StorageBranchUser(long storageBranchId, long userId, StorageBranch storageBranch = null)
            : this(storageBranchId, userId)
        {
            Update(storageBranch);
        }

        public void Update(StorageBranch storageBranch = null)
        {
            // Null keeps the current branch, so Update never clears it.
            if (storageBranch != null)
            {
                StorageBranch = storageBranch;
            }
        }
    }
}
