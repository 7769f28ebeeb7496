namespace Scheduler_Web
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class SchedulerDBEntities : DbContext
    {
        public SchedulerDBEntities(): base("name=SchedulerDBEntities")
        {
        }
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Sm> Sms { get; set; }
    }
}
