/*
 * Wraps the app's SQLite connection to load related children and to wipe the stored data on
 * logout.
 */
using System;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Interfaces.Services;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Threading.Tasks;
using SQLiteNetExtensionsAsync.Extensions;

namespace MijnSportpaspoort.Services
{
	public class StoreService : IStoreService
	{
		SQLiteAsyncConnection connection;

		public StoreService(Interfaces.IStore store)
		{
			this.connection = store as MijnSportpaspoort.Store.Store;
		}

        public async Task LoadChildren<T>(T Model)
        {
            // Fills the relationship properties, such as OneToMany lists, of a model that is
            // already loaded.
            await connection.GetChildrenAsync<T>(Model);
        }

        public async Task Clear()
		{
			// All deletes run in one transaction, so either every listed table is emptied or none
			// are. Table names come from the class names, and a model type missing from this list
			// keeps its rows.
			await connection.RunInTransactionAsync(obj =>
			{
				foreach (Type type in new[]
				{
					typeof(Store.Models.Injury),
					typeof(Store.Models.Club),
					typeof(Store.Models.Team),
					typeof(Store.Models.TrainingDay),
					typeof(Store.Models.User),
					typeof(Store.Models.Stress.Day),
					typeof(Store.Models.RpeScore),
					typeof(Store.Models.Stress.WeekStress),
					typeof(Store.Models.Notification),
				})
				{
					var query = $"DELETE FROM {type.Name}";
					obj.Execute(query);
				}
			});
		}
	}
}
