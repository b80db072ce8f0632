/*
 * Replaces a user's local data with the records the Restorer object returns, then signals
 * completion. StartRestoring takes a RestoringStartParameters, runs the restore steps one after
 * another, and raises OnRestoreFinished once they return. A step asks Restorer for records by user
 * id and hash, copies them field by field into model objects, and represents related rows as bare
 * objects carrying only their Id. The aim, assigned-task, barrier, section, task and timeframe
 * steps then clear their store in Context and insert the built array with InsertBackup.
 */
using Ixvirio.Model;
using Ixvirio.Persistence;
using System;
using System.Collections.Generic;

namespace Ixvirio.Service
{
    public class RestoreService : IRestoreService
    {
        private IContext Context;
        /// <summary>
        /// Created in the constructor and used by every step to fetch records.
        /// </summary>
        private Ixvirio.Source.Android.RestoreWS.RestoreService Restorer;

        /// <summary>
        /// Raised only after all steps return; an exception in any step propagates and the event is
        /// not raised.
        /// </summary>
        public event EventHandler OnRestoreFinished;

        public RestoreService(IContext context)
        {
            this.Context = context;
            Restorer = new Ixvirio.Source.Android.RestoreWS.RestoreService();
        }

        public void StartRestoring(object startRestoringParameter)
        {
            // The parameter is object-typed and converted with as, so anything other than a
            // RestoringStartParameters, including null, leads to a NullReferenceException on the
            // next line.
            RestoringStartParameters parameters = startRestoringParameter as RestoringStartParameters;
            // Steps run in this fixed order and none is undone when a later one fails, so an
            // exception can leave some stores restored and others untouched.
            StartAimRestore(parameters.UserId, parameters.Hash);
            StartAssignedTaskRestore(parameters.UserId, parameters.Hash);
            StartBarrierRestore(parameters.UserId, parameters.Hash);
            StartChangeRecordRestore(parameters.UserId, parameters.Hash);
            StartSectionRestore(parameters.UserId, parameters.Hash);
            StartTaskRestore(parameters.UserId, parameters.Hash);
            StartTimeframeRestore(parameters.UserId, parameters.Hash);

            if (OnRestoreFinished != null)
            {
                OnRestoreFinished.Invoke(this, new EventArgs());
            }
        }

        private void StartAimRestore(int idUser, string hash)
        {
            // The whole list is built before anything is deleted, so a failure while fetching
            // leaves the local aims as they were.
            List<Model.Aim> aims = new List<Model.Aim>();
            foreach (var item in Restorer.GetAims(idUser, hash))
            {
                Model.Aim aim = new Model.Aim();
                aim.Id = item.Id;
                aim.IdUser = item.IdUser;
                aim.Deleted = item.Deleted;
                aim.Title = item.Title;
                aims.Add(aim);
            }

            // DeleteAll, Rollback and InsertBackup run in this order here and in the section, task
            // and timeframe steps; the barrier and assigned-task steps have no Rollback call.
            Context.Aim.DeleteAll();
            Context.Aim.Rollback();
            Context.Aim.InsertBackup(aims.ToArray());
        }

        private void StartBarrierRestore(int idUser, string hash)
        {
            List<Model.Barrier> barriers = new List<Model.Barrier>();
            foreach (var item in Restorer.GetBarriers(idUser, hash))
            {
                Model.Barrier barrier = new Model.Barrier();
                barrier.Id = item.Id;
                barrier.IdUser = item.IdUser;
                // Only the section Id is known, so Section is a placeholder carrying that Id.
                barrier.Section = new Section { Id = item.IdSection };
                barrier.Deleted = item.Deleted;
                barrier.Text = item.Text;
                barrier.Solution = item.Solution;
                barriers.Add(barrier);
            }

            Context.Barrier.DeleteAll();
            Context.Barrier.InsertBackup(barriers.ToArray());
        }        

        private void StartSectionRestore(int idUser, string hash)
        {
            List<Model.Section> sections = new List<Model.Section>();
            foreach (var item in Restorer.GetSections(idUser, hash))
            {
                Model.Section section = new Model.Section();
                section.Id = item.Id;
                section.IdUser = item.IdUser;
                section.Color = new Model.Color(item.IdColor);
                section.Bezeichnung = item.Bezeichnung;
                section.Notizen = item.Notizen;
                section.Deleted = item.Deleted;

                // An IdParent of 0 means no parent, and Parent is left unset; any other value,
                // e.g. 7, yields a placeholder Section with Id 7.
                if (item.IdParent != 0)
                {
                    section.Parent = new Section { Id = item.IdParent };
                }

                sections.Add(section);
            }

            Context.Section.DeleteAll();
            Context.Section.Rollback();
            Context.Section.InsertBackup(sections.ToArray());
        }

        private void StartTimeframeRestore(int idUser, string hash)
        {
            List<Model.Timeframe> timeframes = new List<Model.Timeframe>();
            foreach (var item in Restorer.GetTimeframes(idUser, hash))
            {
                // The timeframe is constructed around a placeholder Section holding only
                // IdSection; Aim is likewise a placeholder with IdAim.
                Model.Timeframe timeframe = new Model.Timeframe(new Section { Id = item.IdSection });
                timeframe.Id = item.Id;
                timeframe.IdUser = item.IdUser;
                timeframe.IdRepetition = item.IdRepetition;
                timeframe.Begin = item.Begin;
                timeframe.End = item.End;
                timeframe.Aim = new Aim { Id = item.IdAim };
                timeframe.Title = item.Title;
                timeframe.IsDeleted = item.IsDeleted;
                timeframe.OriginTimeframeId = item.OriginTimeframeId;
                timeframe.Evaluate = item.Evaluate;
                timeframes.Add(timeframe);
            }

            // The calendar provider's entries are cleared before the timeframe store itself.
            Context.Timeframe.CalendarProvider.DeleteAll();
            Context.Timeframe.DeleteAll();
            Context.Timeframe.Rollback();
            Context.Timeframe.InsertBackup(timeframes.ToArray());

        }

        private void StartTaskRestore(int idUser, string hash)
        {
            List<Ixvirio.Model.Task> tasks = new List<Ixvirio.Model.Task>();
            foreach (var item in Restorer.GetTasks(idUser, hash))
            {
                Ixvirio.Model.Task task = new Ixvirio.Model.Task();
                task.Id = item.Id;
                task.IdUser = item.IdUser;
                task.Section = new Section { Id = item.IdSection };
                task.Sort = item.Sort;
                task.Text = item.Text;
                task.Notice = item.Notice;
                task.Recurring = item.Recurring;
                task.IsInUse = item.IsInUse;
                task.Deleted = item.Deleted;
                tasks.Add(task);
            }

            Context.Task.DeleteAll();
            Context.Task.Rollback();
            Context.Task.InsertBackup(tasks.ToArray());
        }

        private void StartChangeRecordRestore(int idUser, string hash)
        {
            List<Ixvirio.Model.ChangeRecord> changeRecords = new List<Ixvirio.Model.ChangeRecord>();
            foreach (var item in Restorer.GetChangeRecords(idUser, hash))
            {
                Ixvirio.Model.ChangeRecord changeRecord = new Ixvirio.Model.ChangeRecord();
                changeRecord.Id = item.Id;
                changeRecord.IdUser = item.IdUser;
                changeRecord.Timeframe = new Timeframe { Id = item.IdTimeframe };
                changeRecord.CreateDate = item.CreateDate;
                changeRecord.Origin = item.Origin;
                changeRecord.New = item.New;
                changeRecords.Add(changeRecord);
            }
        }

        private void StartAssignedTaskRestore(int idUser, string hash)
        {
            List<Ixvirio.Model.AssignedTask> assignedTasks = new List<Ixvirio.Model.AssignedTask>();
            foreach (var item in Restorer.GetAssignedTasks(idUser, hash))
            {
                Ixvirio.Model.AssignedTask assignedTask = new Ixvirio.Model.AssignedTask();
                assignedTask.Id = item.Id;
                assignedTask.IdUser = item.IdUser;
                assignedTask.IdTimeframe = item.IdTimeframe;
                // Both IdTimeframe and a placeholder Timeframe with that Id are set, so either
                // form of the link is filled.
                assignedTask.Timeframe = new Timeframe { Id = item.IdTimeframe };
                assignedTask.Task = new Model.Task { Id = item.IdTask };
                assignedTask.Sort = item.Sort;
                assignedTask.Begin = item.Begin;
                assignedTask.RealStart = item.RealStart;
                assignedTask.RealEnd = item.RealEnd;
                assignedTask.DonePercent = item.DonePercent;
                assignedTasks.Add(assignedTask);
            }

            Context.AssignedTask.DeleteAll();
            Context.AssignedTask.InsertBackup(assignedTasks.ToArray());
        }

        /// <summary>
        /// Carries the user id and hash that every step sends to Restorer, and converts to and from
        /// the text form userId:hash.
        /// </summary>
        public class RestoringStartParameters
        {
            public int UserId { get; private set; }
            public string Hash { get; private set; }

            public RestoringStartParameters(int userId, string hash)
            {
                this.UserId = userId;
                this.Hash = hash;
            }

            public RestoringStartParameters(string str)
            {
                // Splits at each colon and keeps parts 0 and 1, so "42:abc" gives UserId 42 and
                // Hash "abc", and "42:ab:cd" keeps only "ab"; input without a colon throws
                // IndexOutOfRangeException, and a non-numeric id throws FormatException.
                this.UserId = int.Parse(str.Split(':')[0]);
                this.Hash = str.Split(':')[1];
            }

            public override string ToString()
            {
                // Produces the form the string constructor parses, e.g. 42 and "abc" give
                // "42:abc".
                return this.UserId + ":" + this.Hash;
            }
        }
    }
}
