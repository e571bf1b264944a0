/*
 * A data fix applied to the project database (see BdlContext.FixDatabaseData). Kept out of the
 * Model namespace, where its name would hide System.Version.
 */
using System.ComponentModel.DataAnnotations;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer
{
    public class Version
    {
        [Key]
        public int VersionId { get; set; }

        [StringLength(PropertyConstSizes.SMALL_STRING)]
        public string DataVersion { get; set; }
    }
}
