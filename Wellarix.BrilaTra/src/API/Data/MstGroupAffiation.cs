/*
 * Plain data holder pairing a group id with a user id, with an optional start and end time, a
 * nullable decimal value, and terminal, user and time audit fields for registration and update.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    public class MstGroupAffiation
    {
        public int GroupId { get; set; }
        public int UserId { get; set; }
        public DateTime? UseStartTime { get; set; }
        public DateTime? UseEndTime { get; set; }
        public decimal? GroupAdmin { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
