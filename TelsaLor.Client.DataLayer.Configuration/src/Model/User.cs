/*
 * One row per user of the configuration database, keyed by an Email of at most 200 characters,
 * with password text and last sign-in.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TelsaLor.Client.DataLayer.Configuration.Model
{
    public class User
    {
        [Key]
        [StringLength(200)]
        public string Email { get; set; }

        [StringLength(200)]
        public string PasswordEncripted { get; set; }

        public bool IsLastLogin { get; set; }

        public DateTime LastLoginDate { get; set; }
    }
}
