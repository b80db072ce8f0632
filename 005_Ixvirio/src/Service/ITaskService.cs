/*
 * Service contract for tasks and their assignments to timeframes. Begin and end times are set by
 * assignment id, and task lists are filtered by deleted and in-use flags with an optional section
 * id. For a timeframe, the tasks it uses and does not use, its assignment ids and its sort order
 * can be read.
 */
namespace Ixvirio.Service {
    using System.Collections.Generic;
    using Ixvirio.Model;

    public interface ITaskService {
        void SetBegin( System.DateTime dateTime, int assignedTaskId );

        void SetEnd( System.DateTime dateTime, int assignedTaskId );

        List<Ixvirio.Model.Task> GetItems(bool deleted, bool inUse);
        List<Ixvirio.Model.Task> GetItems(bool deleted, bool inUse, int idSection);

        int GetAverageDelay(IEnumerable<AssignedTask> tasks);

        List<Ixvirio.Model.Task> SelectUsedItems( Timeframe item );

        List<Ixvirio.Model.Task> SelectUnusedItems( Timeframe item );

        AssignedTask SelectAssignment( List<Timeframe> items, int assignmentId );

        /// <summary>
        /// Deletes the assignment.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="taskId">The task id.</param>
        void DeleteAssignment( Timeframe item, int taskId );

        int GetLastSortValue( Section section );

        List<int> GetAssignmentIds( Timeframe item );

        List<int> GetSortOrder( Timeframe item );

        Ixvirio.Model.Task Save( Ixvirio.Model.Task item );


        /// <summary>
        /// Reports whether two sequences of assigned tasks differ.
        /// </summary>
        bool IsDifferent( IEnumerable<AssignedTask> items1, IEnumerable<AssignedTask> items2 );
    }
}
