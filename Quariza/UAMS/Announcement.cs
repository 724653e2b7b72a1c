using System.Data;
using Quariza.UAMS.BusinessLogic;
using Quariza.Utils;

namespace Quariza.UAMS
{
    /// <summary>
    /// The announcements of the data file, with columns Title and Text.
    /// </summary>
    public class Announcement : IAnnouncement
    {
        private BusinessSystem m_BusinessSystem;

        public Announcement(IConfiguration configuration)
        {
            m_BusinessSystem = new BusinessSystem(configuration);
        }

        public DataSet GetAllAnnouncements()
        {
            DataSet announcements = new DataSet();
            announcements.Tables.Add(m_BusinessSystem.LoadData().Tables["Announcement"].Copy());
            return announcements;
        }

        /// <summary>
        /// The same shape as GetAllAnnouncements, with the one given row.
        /// </summary>
        public DataSet GetNoAnnouncements(string title, string text)
        {
            DataSet announcements = new DataSet();
            DataTable table = m_BusinessSystem.LoadData().Tables["Announcement"].Clone();
            table.Rows.Add(title, text);
            announcements.Tables.Add(table);
            return announcements;
        }
    }
}
