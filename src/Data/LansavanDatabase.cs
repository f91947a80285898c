using System;
using System.IO;

using SQLite;

using Lansavan.Core.Models;

namespace Lansavan.Core.Data
{
	/// <summary>
	/// Keeps the one saved login in a SQLite file in the user's local application data folder.
	/// </summary>
	public class LansavanDatabase
	{
		readonly SQLiteConnection database;

		public LansavanDatabase()
		{
			database = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lansavan.db3"));
			database.CreateTable<AppLoginDTO>();
		}

		public AppLoginDTO Recuperar()
		{
			return database.Table<AppLoginDTO>().FirstOrDefault();
		}

		public void Salvar(AppLoginDTO login)
		{
			database.RunInTransaction(() =>
			{
				database.DeleteAll<AppLoginDTO>();
				database.Insert(login);
			});
		}

		public void Remover()
		{
			database.DeleteAll<AppLoginDTO>();
		}
	}
}
