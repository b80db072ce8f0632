namespace Ixvirio.Persistence.Calendar {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using libCalendar;

    /// <summary>
    /// Keeps the calendar entries of one XML file in memory: one instance per file, read on first
    /// use, written back by Save.
    /// </summary>
    public class CalendarProvider : ICalendarProvider {
        private static readonly Dictionary<string, CalendarProvider> Instances = new Dictionary<string, CalendarProvider>();

        private readonly object sync = new object();
        private readonly string fileName;
        private readonly List<Entry> entries = new List<Entry>();

        public static ICalendarProvider GetInstance( IXmlConfiguration configuration ) {
            if( configuration == null ) {
                throw new ArgumentNullException( "configuration" );
            }
            string fileName = Path.GetFullPath( configuration.FullFileName );
            lock( Instances ) {
                CalendarProvider instance;
                if( !Instances.TryGetValue( fileName, out instance ) ) {
                    instance = new CalendarProvider( fileName );
                    Instances.Add( fileName, instance );
                }
                return instance;
            }
        }

        private CalendarProvider( string fileName ) {
            this.fileName = fileName;
            Read();
        }

        /// <summary>
        /// All dates with a begin between from and to: past ones from the history, later ones from
        /// the repetitions, without deleted dates and without the original slots of moved dates.
        /// </summary>
        public IEnumerable<Date> Load( DateTime from, DateTime to ) {
            List<Date> dates = new List<Date>();
            lock( sync ) {
                foreach( Entry entry in entries ) {
                    dates.AddRange( GetDates( entry, from, to ) );
                }
            }
            return dates.OrderBy( x => x.Begin ).ToList();
        }

        /// <summary>
        /// The first date of the entry with this key that lies within begin and end.
        /// </summary>
        public Date Find( string keyName, string keyValue, DateTime begin, DateTime end ) {
            return Load( begin, end ).FirstOrDefault( x => x.End <= end && HasKey( x.Entry, keyName, keyValue ) );
        }

        public Entry Find( string keyName, string keyValue ) {
            lock( sync ) {
                return entries.FirstOrDefault( x => HasKey( x, keyName, keyValue ) );
            }
        }

        public Entry Add( DateTime begin, DateTime end, IEnumerable<Key> keys ) {
            lock( sync ) {
                // The next id is taken from the entries of this file.
                int id = entries.Count > 0 ? entries.Max( x => x.Id ) + 1 : 1;
                Entry entry = new Entry( id, begin, (int)end.Subtract( begin ).TotalMinutes, new List<Date>(), new List<Date>(), new List<Date>(), new List<Interval>() );
                foreach( Key key in keys ) {
                    entry.Add( key );
                }
                entries.Add( entry );
                Start( entry );
                return entry;
            }
        }

        public bool Moved( Date date ) {
            return date.Entry.Moved.Any( x => x.Begin == date.Begin );
        }

        /// <summary>
        /// Marks the date deleted; a moved date takes its original slot with it. An entry without
        /// repetition whose last date this is, is deleted as a whole.
        /// </summary>
        public void Delete( Date date ) {
            Entry entry = date.Entry;
            lock( sync ) {
                lock( entry ) {
                    if( !entry.HasInterval && GetDates( entry, DateTime.MinValue, DateTime.MaxValue ).All( x => x.Begin == date.Begin ) ) {
                        Delete( entry );
                        return;
                    }
                    if( Moved( date ) && date.OriginalBegin != date.Begin && !entry.Deleted.Any( x => x.Begin == date.OriginalBegin ) ) {
                        entry.AddDeleted( new Date( entry, date.OriginalBegin, date.OriginalDuration ) );
                    }
                    entry.AddDeleted( date );
                }
            }
        }

        public void Delete( Entry entry ) {
            lock( sync ) {
                Stop( entry );
                entries.Remove( entry );
            }
        }

        public IEnumerable<Entry> GetConflicts( DateTime begin, int duration, Interval interval ) {
            lock( sync ) {
                return entries.Where( x => HasConflict( x, begin, duration, interval ) ).ToList();
            }
        }

        public void Save() {
            lock( sync ) {
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                using( XmlWriter writer = XmlWriter.Create( fileName, settings ) ) {
                    writer.WriteStartDocument();
                    writer.WriteStartElement( "Calendar" );
                    foreach( Entry entry in entries ) {
                        lock( entry ) {
                            entry.WriteXml( writer );
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
        }

        /// <summary>
        /// Stops the timers and drops this instance without saving, so the next GetInstance reads
        /// the file again.
        /// </summary>
        public void Reset() {
            lock( Instances ) {
                lock( sync ) {
                    entries.ForEach( Stop );
                }
                Instances.Remove( fileName );
            }
        }

        public void DeleteAll() {
            lock( sync ) {
                entries.ForEach( Stop );
                entries.Clear();
                Save();
            }
        }

        private void Read() {
            if( !File.Exists( fileName ) ) {
                return;
            }
            XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };
            using( XmlReader reader = XmlReader.Create( fileName, settings ) ) {
                reader.MoveToContent();
                if( reader.IsEmptyElement ) {
                    return;
                }
                reader.Read();
                while( reader.IsStartElement( "Entry" ) ) {
                    Entry entry = new Entry();
                    entry.ReadXml( reader );
                    entries.Add( entry );
                    // Entry.ReadXml stops on the end tag of the entry.
                    reader.Read();
                }
            }
            entries.ForEach( Start );
        }

        private static IEnumerable<Date> GetDates( Entry entry, DateTime from, DateTime to ) {
            // A moved date that has passed is in the history twice: at its original slot and at
            // its new one.
            lock( entry ) {
                return entry.GetHistory( from, to )
                            .Concat( entry.GetFuture( to ).Where( x => x.Begin >= from ) )
                            .Where( x => !entry.Deleted.Any( d => d.Begin == x.Begin ) &&
                                         !entry.Moved.Any( m => m.OriginalBegin == x.Begin && m.Begin != x.Begin ) )
                            .ToList();
            }
        }

        private static bool HasConflict( Entry entry, DateTime begin, int duration, Interval interval ) {
            lock( entry ) {
                return entry.HasConflict( begin, duration, interval );
            }
        }

        private static bool HasKey( Entry entry, string keyName, string keyValue ) {
            return entry.FindKeyByName( keyName ).Value == keyValue;
        }

        /// <summary>
        /// The timers of an entry run on other threads and raise its notifications under a lock on
        /// the entry, so work on an entry here takes that lock too.
        /// </summary>
        private void Start( Entry entry ) {
            lock( entry ) {
                entry.Notification += OnNotification;
                entry.StartTimer();
            }
        }

        private void Stop( Entry entry ) {
            lock( entry ) {
                entry.Notification -= OnNotification;
                entry.StopTimer();
                foreach( Date date in entry.History ) {
                    date.StopTimer();
                }
            }
        }

        /// <summary>
        /// The calendar has no listener of its own; a delivered notification counts as handled and
        /// is written with the next Save.
        /// </summary>
        private void OnNotification( object sender, NotificationEventArgs args ) {
            args.Confirmed = true;
        }
    }
}
