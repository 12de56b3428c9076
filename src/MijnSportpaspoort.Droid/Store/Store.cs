/*
 * Opens the app's SQLite database file in the platform storage folder and creates the tables for
 * the nine stored model types when constructed.
 */
using System.IO;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;
using SQLite;

namespace MijnSportpaspoort.Store
{
    public class Store : SQLiteAsyncConnection, IStore
    {
        public Store() : base(DatabaseFile())
        {
            // Wait() blocks the constructor until the tables exist, so any query made after
            // construction finds them.
            CreateTablesAsync(CreateFlags.None, typeof(User), typeof(Club), typeof(Team), typeof(TrainingDay), typeof(Injury),
                typeof(RpeScore), typeof(Notification), typeof(WeekStress), typeof(Day)).Wait();
        }

        private static string DatabaseFile()
        {
            var folder = new Platform().StorageFolder;
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "mijnsportpaspoort.db3");
        }
    }
}
