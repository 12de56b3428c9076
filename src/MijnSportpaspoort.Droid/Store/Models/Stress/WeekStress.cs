/*
 * Maps a week's stress summary and its per-day entries from JSON into SQLite tables, linked
 * one-to-many.
 */
using System;
using System.Collections.Generic;
using MijnSportpaspoort.Interfaces;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace MijnSportpaspoort.Store.Models.Stress
{
	public class WeekStress : IModel
	{
		[PrimaryKey, JsonProperty("week")]
		public int Week { get; set; }

		[JsonProperty("average")]
		public float Average { get; set; }

		[JsonProperty("increase")]
		public float Increase { get; set; }

		/// <summary>
		/// Cascade All means saving or deleting a week with its children also writes or removes its
		/// days.
		/// </summary>
		[JsonProperty("days"), OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<Day> Days { get; set; }
	}

	public class Day
	{
		/// <summary>
		/// Days are keyed by date alone, so only one row per date exists across all weeks.
		/// </summary>
		[PrimaryKey, JsonProperty("date")]
		public DateTime Date { get; set; }

		[JsonProperty("players")]
		public int Players { get; set; }

		[JsonProperty("stress")]
		public float Stress { get; set; }

		[JsonProperty("trainingday_id")]
		public float TrainingDayID { get; set; }

		/// <summary>
		/// Links each day to the Week key of its week.
		/// </summary>
		[ForeignKey(typeof(WeekStress), Name = "WeekStressKey")]
		public int WeekStressID { get; set; }
	}
}
