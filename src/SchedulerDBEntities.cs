/*
 * Entity Framework context that opens the connection string named SchedulerDBEntities and exposes
 * the Sms, Events, Users and Profiles tables as sets.
 */
namespace Scheduler_Web
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using Scheduler_Web.Models;
    
    public partial class SchedulerDBEntities : DbContext
    {
        public SchedulerDBEntities(): base("name=SchedulerDBEntities")
        {
        }
        /// <summary>
        /// Adds no configuration to the model builder.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public virtual DbSet<Sm> Sms { get; set; }
        public virtual DbSet<Event> Events { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Profile> Profiles { get; set; }
    }
}
