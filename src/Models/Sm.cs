/*
 * Holds a message record: recipient, text, date and time strings, nullable owner and sync flag,
 * and CId.
 */
namespace Scheduler_Web.Models
{
	public class Sm
	{
		public int Id { get; set; }

		public string SendTo { get; set; }

		public string Message { get; set; }

		public string Date { get; set; }

		public string Time { get; set; }

		public int? UserId { get; set; }

		public string CId { get; set; }

		public bool? Synced { get; set; }
	}
}
