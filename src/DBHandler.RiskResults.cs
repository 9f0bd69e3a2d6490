/*
 * Reads and writes the risk matrix and risk assessment (RA) records in SQLite, through the shared
 * static connection `conn` and the shared `transaction`. Every method opens `conn` itself when it
 * is not open. A risk result maps a severity and a likelihood, plus an exposure when
 * `Globals.MethodologyParameters` is 3, to a rating `LevelId`. `calculateRiskResults` rebuilds
 * that whole map from score ranges, and the two readers collapse the per-language rating rows to
 * one entry per combination. Write methods report through `RecordUpdateStateType` and add an audit
 * trail entry only after the database change has gone through.
 */
namespace RAM
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Data.SQLite;
	using System.Linq;
	
	public partial class DBHandler
	{
		/// <summary>
		/// Deletes the rating row with the given `LevelId`. If no row is affected, the result is
		/// `UpdatedByOtherUser`, because the row has already gone. Any exception gives
		/// `Unsuccessful`, and in that case no audit entry is written.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType deleteRating(RAMTypes.RiskRatingType rating)
		{
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}

				if (sqlCommand("DELETE FROM " + Globals.riskratingTable + "  WHERE LevelId = " + rating.LevelId.ToString(), conn).ExecuteNonQuery() == 0)
				{
					//No records affected.
					return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
				}
				// Double quotes in the level name are doubled before they go into the audit text,
				// the same escaping `insertRA` uses for section and task names.
				insertAuditTrail("Delete Risk Rating: " + rating.Level.Replace("\"", "\"\""));

				return RAMTypes.RecordUpdateStateType.Successful;
			}
			catch (Exception)
			{
				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
		}
		/// <summary>
		/// Returns the highest `LevelId` in the rating table, or 0 when the table is empty. There
		/// is no try block, so connection or query errors reach the caller.
		/// </summary>
		public static int getMaxRiskLevelId()
		{
			int maxId = 0;

			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}

			SQLiteDataReader reader = sqlCommand("SELECT MAX(LevelId)" +
												 "   FROM " + Globals.riskratingTable,
												conn).ExecuteReader();
			if (reader.Read())
			{
				// `MAX` over an empty table yields one row holding NULL rather than no row, so the
				// null check is what produces the 0 result.
				if (!reader.IsDBNull(0))
				{
					maxId = Convert.ToInt32(reader[0]);
				}
			}

			reader.Close();

			return maxId;
		}
		/// <summary>
		/// Empties the severity, likelihood, exposure and rating tables, then `RiskResults`.
		/// Affected row counts are not checked, so tables that were already empty still give
		/// `Successful`. Unlike the other write methods, no audit entry is written.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType deleteMethodology()
		{
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}
				sqlCommand("DELETE FROM " + Globals.severitiesTable,
						   conn).ExecuteNonQuery();
				sqlCommand("DELETE FROM " + Globals.likelihoodTable,
						   conn).ExecuteNonQuery();
				sqlCommand("DELETE FROM " + Globals.exposuresTable,
						   conn).ExecuteNonQuery();
				sqlCommand("DELETE FROM " + Globals.riskratingTable,
						   conn).ExecuteNonQuery();
				sqlCommand("DELETE FROM RiskResults",
						   conn).ExecuteNonQuery();

				return RAMTypes.RecordUpdateStateType.Successful;
			}
			catch (Exception)
			{
				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
		}
		/// <summary>
		/// Returns one `RiskResultType` per factor combination, with the level name in the
		/// requested language. An unknown language falls back to "ENG". The join to `Languages` can
		/// yield several rows per result, one per rating language whose `DisplayLang` matches. The
		/// `CASE` in the ordering puts the row whose `Code` equals `lang` first (-1), then the
		/// others by `DisplayOrder`. The loop keeps only the first row of each group.
		/// </summary>
		public static Collection<RAMTypes.RiskResultType> readRiskResults(string lang)
		{
			Collection<RAMTypes.RiskResultType> results = new Collection<RAMTypes.RiskResultType>();

			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}

			if (!LanguageExistsInFile(lang))
			{
				lang = "ENG";
			}

			// The main sort key is the risk score, severity times likelihood, and also times
			// exposure under three parameters. Severity and likelihood follow, which keeps the
			// rows of one combination next to each other.
			SQLiteCommand cmd = sqlCommand("SELECT s1.Id, s1.Severity, s1.Likelihood, s1.Exposure, s1.LevelId, s1.LastModified, s2.RiskLevel, s2.ColorId " +
										   " FROM (RiskResults AS s1 INNER JOIN " + Globals.riskratingTable + " AS s2 ON s1.LevelId = s2.LevelId) " +
										   " INNER JOIN Languages ON s2.LangCode = Languages.Code " +
										   " WHERE Languages.DisplayLang = @lang " +
										   " ORDER BY s1.Severity * s1.Likelihood" + (Globals.MethodologyParameters == 3 ? " * s1.Exposure" : "") + ", s1.Severity, s1.Likelihood, CASE WHEN Languages.Code = @lang THEN -1 ELSE Languages.DisplayOrder END ",
										   conn);
			cmd.Parameters.AddWithValue("@lang", lang ?? "");
			SQLiteDataReader reader = cmd.ExecuteReader();
			// The previous-combination trackers start at -1, so the first row read differs from
			// them unless its own factors are -1.
			int prevSeverity = -1;
			int prevLikelihood = -1;
			int prevExposure = -1;
			while (reader.Read())
			{
				int severity = Convert.ToInt32(reader[1]);
				int likelihood = Convert.ToInt32(reader[2]);
				// Exposure is -1 under two parameters or when the column is empty. -1 is the same
				// marker that insert and update turn into SQL null.
				int exposure = (Globals.MethodologyParameters == 3 && reader[3] != null && reader[3].ToString() != "") ? Convert.ToInt32(reader[3]) : -1;

				// Rows are compared only with the last row kept. This works because the ordering
				// places all language variants of one combination together, with the preferred
				// language on top.
				if ((prevSeverity != severity) ||
					(prevLikelihood != likelihood) ||
					((Globals.MethodologyParameters == 3) && (exposure != prevExposure)))
				{
					// Column 5 is `LastModified`. A row where it is null is skipped without
					// updating the trackers, so the next variant of the same combination can still
					// be taken.
					if (reader[5] != DBNull.Value)
					{
						results.Add(new RAMTypes.RiskResultType(Convert.ToInt32(reader[0]),
																Convert.ToInt32(reader[1]),
																Convert.ToInt32(reader[2]),
																exposure,
																Convert.ToInt32(reader[4]),
																Convert.ToInt32(reader[5]),
																reader[6].ToString(),
																Convert.ToInt32(reader[7])));

						prevSeverity = severity;
						prevLikelihood = likelihood;
						prevExposure = exposure;
					}
				}
			}

			reader.Close();

			return results;
		}
		/// <summary>
		/// Same query and language fallback as `readRiskResults`, returned as a dictionary. The key
		/// is "severity|likelihood" and the value is "RiskLevel|||ColorId". For example, severity 2
		/// and likelihood 3 with colour 4 give key "2|3" and a value ending in "|||4". Exposure is
		/// not part of the key.
		/// </summary>
		public static Dictionary<string, string> readRiskResultsDic(string lang)
		{
			Dictionary<string, string> results = new Dictionary<string, string>();

			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}

			if (!LanguageExistsInFile(lang))
			{
				lang = "ENG";
			}

			SQLiteCommand cmd = sqlCommand("SELECT s1.Severity, s1.Likelihood, s2.RiskLevel, s2.ColorId " +
										   " FROM (RiskResults AS s1 INNER JOIN " + Globals.riskratingTable + " AS s2 ON s1.LevelId = s2.LevelId) " +
										   " INNER JOIN Languages ON s2.LangCode = Languages.Code " +
										   " WHERE Languages.DisplayLang = @lang " +
										   " ORDER BY s1.Severity * s1.Likelihood" + (Globals.MethodologyParameters == 3 ? " * s1.Exposure" : "") + ", s1.Severity, s1.Likelihood, CASE WHEN Languages.Code = @lang THEN -1 ELSE Languages.DisplayOrder END ",
										   conn);
			cmd.Parameters.AddWithValue("@lang", lang ?? "");
			SQLiteDataReader reader = cmd.ExecuteReader();
			int prevSeverity = -1;
			int prevLikelihood = -1;
			while (reader.Read())
			{
				int severity = Convert.ToInt32(reader[0]);
				int likelihood = Convert.ToInt32(reader[1]);

				if ((prevSeverity != severity) ||
					(prevLikelihood != likelihood))
				{
					// Under three parameters the same severity and likelihood pair comes back once
					// for each exposure, and not always next to itself. The key check keeps the
					// first one read, which is the one with the lowest score in the ordering.
					if (reader[2] != DBNull.Value && !results.ContainsKey(reader[0].ToString() + "|" + reader[1].ToString()))
					{
						results.Add(reader[0].ToString() + "|" + reader[1].ToString(),
									reader[2].ToString() + "|||" + reader[3].ToString());

						prevSeverity = severity;
						prevLikelihood = likelihood;
					}
				}
			}

			reader.Close();

			return results;
		}
		/// <summary>
		/// Exposure -1 is stored as null. `LastModified` is stamped with `EpochNow()`, which
		/// `updateRiskResult` later compares. Only exactly one inserted row counts as success. An
		/// exception whose message contains "duplicate values" is reported as
		/// `RecordAlreadyExists`.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType insertRiskResult(int severity, int likelihood, int exposure, int levelId)
		{
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}
				if (sqlCommand("INSERT INTO RiskResults (Severity, Likelihood, Exposure, LevelId, LastModified) VALUES (" +
							   severity.ToString() + ", " +
							   likelihood.ToString() + ", " +
							   (exposure == -1 ? "null" : exposure.ToString()) + ", " +
							   levelId.ToString() + ", " +
							   EpochNow().ToString() +
							   ")",
							   conn).ExecuteNonQuery() == 1)
				{
					// The audit text includes the exposure only when one was given, that is, when
					// it is above -1.
					insertAuditTrail("Insert Risk Result for Severity " + severity.ToString() + ", Likelihood " + likelihood.ToString() + (exposure > -1 ? ", Exposure " + exposure.ToString() : ""));
					return RAMTypes.RecordUpdateStateType.Successful;
				}

				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
			catch (Exception x)
			{
				if (x.Message.Contains("duplicate values"))
				{
					return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
				}

				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
		}
		/// <summary>
		/// Optimistic concurrency: the `UPDATE` matches on both `Id` and the `LastModified` value
		/// the caller read. Zero affected rows therefore means another change or delete came first,
		/// reported as `UpdatedByOtherUser`. The new stamp is assigned before the try, so the out
		/// parameter is set on every path, but it only matches the stored row after `Successful`.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType updateRiskResult(RAMTypes.RiskResultType result, out int lastModified)
		{
			lastModified = EpochNow();
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}
				if (sqlCommand("UPDATE RiskResults" +
							   "   SET Severity = " + result.Severity.ToString() +
							   "     , Likelihood = " + result.Likelihood.ToString() +
							   "     , Exposure = " + (result.Exposure == -1 ? "null" : result.Exposure.ToString()) +
							   "     , LevelId = " + result.LevelId.ToString() +
							   "     , LastModified = " + lastModified.ToString() +
							   " WHERE Id = " + result.Id.ToString() +
							   "   AND LastModified = " + result.LastModified.ToString(),
							conn).ExecuteNonQuery() == 0)
				{
					//No records affected.
					return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
				}
				insertAuditTrail("Update Risk Result for Severity " + result.Severity.ToString() + ", Likelihood " + result.Likelihood.ToString() + (result.Exposure > -1 ? ", Exposure " + result.Exposure.ToString() : ""));

				return RAMTypes.RecordUpdateStateType.Successful;
			}
			catch (Exception x)
			{
				if (x.Message.Contains("duplicate values"))
				{
					return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
				}

				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
		}

		/// <summary>
		/// With a positive `Id`, exactly that row is deleted. Otherwise the first positive field
		/// among `Severity`, `Likelihood` and `Exposure` selects every row with that value. For
		/// example, `Id` 0, `Severity` 0 and `Likelihood` 4 delete all rows with likelihood 4. The
		/// affected row count is not checked, so `Successful` is returned even when nothing was
		/// deleted.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType deleteRiskResult(RAMTypes.RiskResultType result)
		{
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}

				string sqlStr = "DELETE FROM RiskResults " +
								" WHERE ";
				if (result.Id > 0)
				{
					sqlStr += "    Id = " + result.Id.ToString();
				}
				else
				{
					if (result.Severity > 0)
					{
						sqlStr += "    Severity = " + result.Severity.ToString();
					}
					else if (result.Likelihood > 0)
					{
						sqlStr += "    Likelihood = " + result.Likelihood.ToString();
					}
					else if (result.Exposure > 0)
					{
						sqlStr += "    Exposure = " + result.Exposure.ToString();
					}
				}

				sqlCommand(sqlStr, conn).ExecuteNonQuery();
				insertAuditTrail("Delete Risk Result for Severity " + result.Severity.ToString() + ", Likelihood " + result.Likelihood.ToString() + (result.Exposure > -1 ? ", Exposure " + result.Exposure.ToString() : ""));

				return RAMTypes.RecordUpdateStateType.Successful;
			}
			catch (Exception)
			{
				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
		}

		/// <summary>
		/// Regenerates `RiskResults` from scratch. For every cross-join combination of the factor
		/// rows in `lang`, the score is the product of the factors. The first range in `fromTo`
		/// containing that score supplies the `LevelId`. For example, severity 2 times likelihood 3
		/// gives 6, and ranges 1–4 → level 1 and 5–9 → level 2 give level 2. Returns true, with an
		/// audit entry, only when at least one row was inserted.
		/// </summary>
		public static bool calculateRiskResults(Collection<RAMTypes.RiskRatingRangeType> fromTo, string lang)
		{
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}

				string sqlStr;
				int inserted = 0;

				// Clearing first discards every existing result, including hand-edited levels and
				// the old `Id` and `LastModified` values. Any `RiskResultType` a caller still
				// holds will then fail the concurrency check in `updateRiskResult`.
				sqlStr = "DELETE FROM RiskResults";
				sqlCommand(sqlStr,
						   conn).ExecuteNonQuery();

				if (Globals.MethodologyParameters == 3)
				{
					// The three-parameter branch reads the fixed tables `Severities3`,
					// `Likelihood3` and `Exposures3`, cross-joined so every language-matching
					// severity, likelihood and exposure are combined.
					sqlStr = "SELECT Severities3.Severity, Likelihood3.Likelihood, Exposures3.Exposure, " + EpochNow().ToString() +
							 "  FROM Severities3, Likelihood3, Exposures3 " +
							 " WHERE Severities3.LangCode = @lang " +
							 "   AND Likelihood3.LangCode = @lang " +
							 "   AND Exposures3.LangCode = @lang" +
							 " ORDER BY Severities3.Severity * Likelihood3.Likelihood * Exposures3.Exposure";
					SQLiteCommand selectCmd = sqlCommand(sqlStr,
														 conn);
					selectCmd.Parameters.AddWithValue("@lang", lang ?? "");
					SQLiteDataReader reader = selectCmd.ExecuteReader();
					int sev = 0;
					int lik = 0;
					int expos = 0;
					int all = 0;
					while (reader.Read())
					{
						sev = Convert.ToInt32(reader[0]);
						lik = Convert.ToInt32(reader[1]);
						expos = Convert.ToInt32(reader[2]);
						all = sev * lik * expos;

						// Both range bounds are inclusive. If ranges overlap, the earliest one in
						// `fromTo` wins.
						int levelId = fromTo.FirstOrDefault(l => l.From <= all && l.To >= all).LevelId;
						sqlStr = "INSERT INTO RiskResults (Severity, Likelihood, Exposure, LevelId, LastModified) VALUES (" +
								 sev.ToString() + ", " +
								 lik.ToString() + ", " +
								 expos.ToString() + ", " +
								 levelId.ToString() + ", " +
								 EpochNow().ToString() + ")";
						// Inserted row counts are summed, and the total decides the return value
						// and whether an audit entry is written.
						inserted += sqlCommand(sqlStr, conn).ExecuteNonQuery();
					}

					reader.Close();
				}
				else
				{
					// The two-parameter branch takes its table names from `Globals` and builds the
					// same score from two factors.
					sqlStr = "SELECT Severities.Severity, Likelihood.Likelihood, " + EpochNow().ToString() +
							 "  FROM " + Globals.severitiesTable + ", " + Globals.likelihoodTable +
							 " WHERE " + Globals.severitiesTable + ".LangCode = @lang " +
							 "   AND " + Globals.likelihoodTable + ".LangCode = @lang" +
							 " ORDER BY " + Globals.severitiesTable + ".Severity * " + Globals.likelihoodTable + ".Likelihood";
					SQLiteCommand selectCmd = sqlCommand(sqlStr,
														 conn);
					selectCmd.Parameters.AddWithValue("@lang", lang ?? "");
					SQLiteDataReader reader = selectCmd.ExecuteReader();
					int sev = 0;
					int lik = 0;
					int all = 0;
					while (reader.Read())
					{
						sev = Convert.ToInt32(reader[0]);
						lik = Convert.ToInt32(reader[1]);
						all = sev * lik;

						int levelId = fromTo.FirstOrDefault(l => l.From <= all && l.To >= all).LevelId;
						sqlStr = "INSERT INTO RiskResults (Severity, Likelihood, LevelId, LastModified) VALUES (" +
								 sev.ToString() + ", " +
								 lik.ToString() + ", " +
								 levelId.ToString() + ", " +
								 EpochNow().ToString() + ")";
						inserted += sqlCommand(sqlStr, conn).ExecuteNonQuery();
					}

					reader.Close();
				}
				if (inserted > 0)
				{
					insertAuditTrail("Recalculate Risk Results");
					return true;
				}

				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Finds an RA by `id` when `id` is 0 or more, otherwise by the section and task pair when
		/// both are 0 or more. With neither, it returns null without querying. Returns null as well
		/// when no RA row matches.
		/// </summary>
		public static RAMTypes.RAType getRA(int id, string lang, int sectionId = -1, int taskId = -1)
		{
			RAMTypes.RAType ra = null;

			if (id >= 0 || (sectionId >= 0 && taskId >= 0))
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}
				string sqlStr = "SELECT r1.Id, SectionId, RevisionNum, RevisionDate, NextRevisionDate, " +
								"       r1.TaskId, r1.ShiftId, r1.NumOfEmployees, r1.LastModified" +
								"   FROM RAs AS r1 ";
				if (id >= 0)
				{
					sqlStr += " WHERE r1.Id = " + id.ToString();
				}
				else
				{
					sqlStr += " WHERE r1.SectionId = " + sectionId.ToString() + "   AND r1.TaskId = " + taskId.ToString();
				}
				SQLiteCommand cmd;
				cmd = sqlCommand(sqlStr,
						 conn);
				// When a shared transaction is open, commands are enlisted in it, so rows written
				// earlier in that transaction are visible to this read.
				if (transaction != null && transaction.Connection != null)
				{
					cmd.Transaction = transaction;
				}
				SQLiteDataReader reader = cmd.ExecuteReader();
				if (reader.Read())
				{
					// `PendingChanges` for this RA in `lang`. It stays empty when there is no
					// detail row or the value is null.
					string langChanges = "";
					sqlStr = "SELECT r1.PendingChanges " +
							 " FROM RADetails AS r1 " +
							 " WHERE r1.RAId = " + Convert.ToInt32(reader[0]).ToString() + " AND r1.LangCode = @lang";
					cmd = sqlCommand(sqlStr,
							 conn);
					cmd.Parameters.AddWithValue("@lang", lang ?? "");
					if (transaction != null && transaction.Connection != null)
					{
						cmd.Transaction = transaction;
					}
					SQLiteDataReader readerLang = cmd.ExecuteReader();
					if (readerLang.Read())
					{
						langChanges = readerLang[0] != DBNull.Value ? Convert.ToString(readerLang[0]) : "";
					}
					// Dates are stored as text and only the first ten characters are parsed as
					// yyyy-MM-dd, so a stored time part is ignored. A null date becomes
					// `Globals.MinDate`, which `insertRA` writes back as null.
					DateTime raRevDate = Globals.MinDate;
					if (reader[3] != DBNull.Value)
					{
						raRevDate = DateTime.ParseExact(reader[3].ToString().Substring(0, 10),
																	 "yyyy-MM-dd",
																	 System.Globalization.CultureInfo.InvariantCulture);
					}
					DateTime raNextRevDate = Globals.MinDate;
					if (reader[4] != DBNull.Value)
					{
						raNextRevDate = DateTime.ParseExact(reader[4].ToString().Substring(0, 10),
																		 "yyyy-MM-dd",
																		 System.Globalization.CultureInfo.InvariantCulture);
					}
					int raId = Convert.ToInt32(reader[0]);
					// Fetches the listed `RADetails` text columns for this RA in `lang`. The
					// returned array follows the order of the names, so the indexes 0 to 18 used
					// below depend on that order.
					string[] raData = getTextByLang(lang,
													"RADetails",
													new string[] {
														"PreparedBy",
														"ApprovedBy",
														"Responsibility",
														"TaskDescription",
														"TaskDescriptionFileName",
														"MechanicalElectrical",
														"MechanicalElectricalFileName",
														"WorkplaceDescription",
														"Floors",
														"Lighting",
														"Heating",
														"WorkingEquipment",
														"ElectricalWorkingEquipment",
														"ChemicalAgents",
														"BiologicalAgents",
														"PhysicalFactors",
														"ErgonomicalFactors",
														"SanitaryFacilities",
														"FirstAidEquipment"
													},
													"RADetails.RAId = " + raId.ToString());
					// Without detail text, the RA is still built from the `RAs` row, with every
					// text field empty.
					if (raData != null)
					{
						ra = new RAMTypes.RAType(Convert.ToInt32(reader[0]),
												 Convert.ToInt32(reader[1]),
												 Convert.ToInt32(reader[2]),
												 raRevDate,
												 raNextRevDate,
												 raData[0],
												 raData[1],
												 Convert.ToInt32(reader[5]),
												 raData[2],
												 Convert.ToInt32(reader[6]),
												 Convert.ToInt32(reader[7]),
												 raData[3],
												 raData[4],
												 raData[5],
												 raData[6],
												 raData[7],
												 raData[8],
												 raData[9],
												 raData[10],
												 raData[11],
												 raData[12],
												 raData[13],
												 raData[14],
												 raData[15],
												 raData[16],
												 raData[17],
												 raData[18],
												 Convert.ToInt32(reader[8]),
												 lang,
												 null,
												 null,
												 langChanges);
					}
					else
					{
						ra = new RAMTypes.RAType(Convert.ToInt32(reader[0]),
												 Convert.ToInt32(reader[1]),
												 Convert.ToInt32(reader[2]),
												 raRevDate,
												 raNextRevDate,
												 "",
												 "",
												 Convert.ToInt32(reader[5]),
												 "",
												 Convert.ToInt32(reader[6]),
												 Convert.ToInt32(reader[7]),
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 "",
												 Convert.ToInt32(reader[8]),
												 lang,
												 null,
												 null,
												 langChanges);
					}
				}
				reader.Close();
			}

			return ra;
		}
		/// <summary>
		/// Writes an RA in three steps on one transaction. First it inserts the `RAs` row, then
		/// reads back its `Id` by section and task, then inserts the `RADetails` row in
		/// `ra.LangCode`. Any failed step rolls back and returns `Unsuccessful`, or
		/// `RecordAlreadyExists` when the message mentions duplicate values. On success it commits,
		/// unless `collectiveTransactionOpen` is set, in which case the commit is left to whoever
		/// opened the collective transaction.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType insertRA(RAMTypes.RAType ra)
		{
			int raId;
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
				}
				// Dates equal to `Globals.MinDate` are written as SQL null. Other dates are
				// written as quoted yyyy-MM-dd text, matching what `getRA` parses back.
				string revDate = "null";
				if (ra.RevisionDate != Globals.MinDate)
				{
					revDate = "'" + ra.RevisionDate.Date.ToString("yyyy-MM-dd") + "'";
				}
				string nextRevDate = "null";
				if (ra.NextRevisionDate != Globals.MinDate)
				{
					nextRevDate = "'" + ra.NextRevisionDate.Date.ToString("yyyy-MM-dd") + "'";
				}
				// An existing live transaction is reused, so this insert joins a batch already in
				// progress instead of starting its own.
				if (transaction == null || transaction.Connection == null)
				{
					transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
				}
				if (sqlCommand("INSERT INTO RAs (SectionId, RevisionNum, RevisionDate, NextRevisionDate, " +
							   " TaskId, ShiftId, NumOfEmployees, LastModified) VALUES (" +
							   ra.SectionId.ToString() + ", " +
							   ra.RevisionNum.ToString() + ", " +
							   revDate + ", " +
							   nextRevDate + ", " +
							   ra.TaskId.ToString() + ", " +
							   ra.ShiftId.ToString() + ", " +
							   ra.NumOfEmployees.ToString() + ", " +
							   EpochNow().ToString() +
							   ")",
							   conn).ExecuteNonQuery() == 0)
				{
					if (transaction != null && transaction.Connection != null)
					{
						rollbackTransaction();
					}
					return RAMTypes.RecordUpdateStateType.Unsuccessful;
				}
			}
			catch (Exception x)
			{
				if (transaction != null && transaction.Connection != null)
				{
					rollbackTransaction();
				}
				if (x.Message.Contains("duplicate values"))
				{
					return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
				}

				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}

			raId = -1;
			try
			{
				// The new `Id` is taken as the first `RAs` row with this section and task pair. If
				// none is found, the insert is rolled back.
				SQLiteDataReader reader = sqlCommand("SELECT Id" +
													 "   FROM RAs" +
													 "  WHERE SectionId = " + ra.SectionId.ToString() +
													 "   AND TaskId = " + ra.TaskId.ToString(),
													conn).ExecuteReader();
				if (reader.Read())
				{
					raId = Convert.ToInt32(reader[0]);
				}
				else
				{
					if (transaction != null && transaction.Connection != null)
					{
						rollbackTransaction();
					}
					reader.Close();
					return RAMTypes.RecordUpdateStateType.Unsuccessful;
				}
				reader.Close();
			}
			catch (Exception)
			{
				if (transaction != null && transaction.Connection != null)
				{
					rollbackTransaction();
				}
				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
			try
			{
				SQLiteCommand detailsCmd = sqlCommand("INSERT INTO RADetails (RAId, LangCode, PreparedBy, ApprovedBy, Responsibility, " +
							" TaskDescription, TaskDescriptionFileName, MechanicalElectrical, MechanicalElectricalFileName, " +
							" WorkplaceDescription, Floors, Lighting, Heating, WorkingEquipment, " +
							" ElectricalWorkingEquipment, ChemicalAgents, BiologicalAgents, PhysicalFactors, " +
							" ErgonomicalFactors, SanitaryFacilities, FirstAidEquipment, LastModified) VALUES (" +
							raId.ToString() + ", " +
							"@LangCode, @PreparedBy, @ApprovedBy, @Responsibility, " +
							"@TaskDescription, \"\", @MechanicalElectrical, \"\", " +
							"@WorkplaceDescription, @Floors, @Lighting, @Heating, @WorkingEquipment, " +
							"@ElectricalWorkingEquipment, @ChemicalAgents, @BiologicalAgents, @PhysicalFactors, " +
							"@ErgonomicalFactors, @SanitaryFacilities, @FirstAidEquipment, " +
							EpochNow().ToString() +
							")",
							conn);
				// Null text fields are stored as empty strings, so the details row never holds
				// nulls from these parameters.
				detailsCmd.Parameters.AddWithValue("@LangCode", ra.LangCode ?? "");
				detailsCmd.Parameters.AddWithValue("@PreparedBy", ra.PreparedBy ?? "");
				detailsCmd.Parameters.AddWithValue("@ApprovedBy", ra.ApprovedBy ?? "");
				detailsCmd.Parameters.AddWithValue("@Responsibility", ra.Responsibility ?? "");
				detailsCmd.Parameters.AddWithValue("@TaskDescription", ra.TaskDescription ?? "");
				detailsCmd.Parameters.AddWithValue("@MechanicalElectrical", ra.MechanicalElectrical ?? "");
				detailsCmd.Parameters.AddWithValue("@WorkplaceDescription", ra.WorkplaceDescription ?? "");
				detailsCmd.Parameters.AddWithValue("@Floors", ra.Floors ?? "");
				detailsCmd.Parameters.AddWithValue("@Lighting", ra.Lighting ?? "");
				detailsCmd.Parameters.AddWithValue("@Heating", ra.Heating ?? "");
				detailsCmd.Parameters.AddWithValue("@WorkingEquipment", ra.WorkingEquipment ?? "");
				detailsCmd.Parameters.AddWithValue("@ElectricalWorkingEquipment", ra.ElectricalWorkingEquipment ?? "");
				detailsCmd.Parameters.AddWithValue("@ChemicalAgents", ra.ChemicalAgents ?? "");
				detailsCmd.Parameters.AddWithValue("@BiologicalAgents", ra.BiologicalAgents ?? "");
				detailsCmd.Parameters.AddWithValue("@PhysicalFactors", ra.PhysicalFactors ?? "");
				detailsCmd.Parameters.AddWithValue("@ErgonomicalFactors", ra.ErgonomicalFactors ?? "");
				detailsCmd.Parameters.AddWithValue("@SanitaryFacilities", ra.SanitaryFacilities ?? "");
				detailsCmd.Parameters.AddWithValue("@FirstAidEquipment", ra.FirstAidEquipment ?? "");
				if (detailsCmd.ExecuteNonQuery() == 1)
				{
					// The audit entry uses the section node name and task name looked up in
					// `ra.LangCode`, with double quotes doubled, and it is written before the
					// commit.
					RAMTypes.StructureNodeType structureNode = getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
					RAMTypes.TaskType structureTask = getTask(ra.LangCode, ra.TaskId, "");
					insertAuditTrail("Insert RA for Section " + structureNode.Name.Replace("\"", "\"\"") + " and Task " + structureTask.Name.Replace("\"", "\"\""));
					if (!collectiveTransactionOpen)
					{
						if (transaction != null && transaction.Connection != null)
						{
							commitTransaction();
						}
					}

					return RAMTypes.RecordUpdateStateType.Successful;
				}

				// The details insert did not affect exactly one row, so the `RAs` row inserted
				// earlier is rolled back with it.
				if (transaction != null && transaction.Connection != null)
				{
					rollbackTransaction();
				}
				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
			catch (Exception x)
			{
				if (transaction != null && transaction.Connection != null)
				{
					rollbackTransaction();
				}

				if (x.Message.Contains("duplicate values"))
				{
					return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
				}

				return RAMTypes.RecordUpdateStateType.Unsuccessful;
			}
		}
	}
}
