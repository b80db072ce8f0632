/*
 * Keeps the Color table's rows in memory, loaded lazily on first use and served from that cache
 * afterward. On construction and in ReloadColors, an empty table is filled with ten fixed rows
 * with ids 1 to 10, after which the cache is cleared so the next read picks up the new rows.
 * Lookups by id search the cache and do not query the table again until the cache is reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using Ixvirio.Model;
using System.Data;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextColor : IContextColor, IColorProvider
    {
        /// <summary>
        /// Cache of all rows; null means not yet read, and the Colors property fills it through
        /// Load on first access.
        /// </summary>
        private IEnumerable<Ixvirio.Model.Color> _Colors;
        private IEnumerable<Ixvirio.Model.Color> Colors
        {
            get
            {
                if (_Colors == null)
                    _Colors = this.Load();
                return _Colors;
            }
        }
        private ISqliteConnection Connection;
        private Ixvirio.DbWatcher.IWatcher Watcher;
        /// <summary>
        /// Throws ArgumentNullException for a null connection. InitColors runs last, so
        /// constructing the context reads the table and seeds it when empty.
        /// </summary>
        internal ContextColor(ISqliteConnection connection, Ixvirio.DbWatcher.IWatcher watcher)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            this.Connection = connection;
            this.Watcher = watcher;
            this.Watcher.SetStructure(this);
            InitColors();
        }


        /// <summary>
        /// Empties the table and resets its counter in sqlite_sequence, then seeds again. _Colors
        /// is set to an empty list rather than left holding the old rows so InitColors sees a count
        /// of 0 and inserts; InitColors then sets the cache to null, which makes the final Load
        /// query the table and refill the cache.
        /// </summary>
        public void ReloadColors()
        {
            var sql = "DELETE FROM Color";
            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    cmd.ExecuteNonQuery();
                    sql = "delete from sqlite_sequence where name='Color'";
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
                c.Close();
            }
            this._Colors = new List<Color>();
            InitColors();
            this.Load();
        }
        private void InitColors()
        {
            // Count() goes through Colors, so on the first call this is what triggers the initial
            // Load from the database.
            if (Colors.Count() == 0)
            {
                // Ids are given explicitly, so the seeded rows get ids 1 to 10 whatever the
                // sequence counter holds.
                var sql = @"
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (1,  '18376a', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (2,  '3f6caf', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (3,  'b13b3c', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (4,  '8ab047', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (5,  '6c4e91', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (6,  '3e9cb9', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (7,  'f38337', 0, 1); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (8,  'F5A9F2', 0, 0); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (9,  '81F781', 0, 0); 
                                 INSERT INTO Color (Id, RGBCode, Sort, UseBrightFont) VALUES (10, 'F7D358', 0, 0); 
                                ";
                using (var c = new SqliteConnection(Connection.ConnectionString))
                {
                    c.Open();
                    using (var cmd = new SqliteCommand(sql, c))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    c.Close();
                }
                // Clearing the cache makes the next access read the rows just inserted instead of
                // returning the empty result.
                this._Colors = null;
            }

        }

        /// <summary>
        /// Returns the cache whenever it is set, so repeated calls do not reach the database; only
        /// a null cache causes a query, whose result becomes the new cache.
        /// </summary>
        public IEnumerable<Ixvirio.Model.Color> Load()
        {
            if (this._Colors != null)
                return this.Colors;

            var result = new List<Ixvirio.Model.Color>();

            var sql = "SELECT * FROM Color;";

            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new Ixvirio.Model.Color();
                            item.Id = Convert.ToInt32(reader["Id"]);
                            item.Sort = Convert.ToInt32(reader["Sort"]);
                            item.RGBCode = Convert.ToString(reader["RGBCode"]);
                            item.UseBrightFont = Convert.ToBoolean(reader["UseBrightFont"]);
                            result.Add(item);

                        }
                    }

                }
                c.Close();
            }
            this._Colors = result;
            return result;
        }

        /// <summary>
        /// Searches the cache; First() throws InvalidOperationException when no color has this Id,
        /// rather than returning null.
        /// </summary>
        public Ixvirio.Model.Color Load(int Id)
        {
            return this.Colors.Where(item=>item.Id == Id).First();
        }


        /// <summary>
        /// Same lookup as Load(int), with the same exception for an unknown id.
        /// </summary>
        public Ixvirio.Model.Color GetColor(int colorId)
        {
            return this.Load(colorId);
        }
    }
}
