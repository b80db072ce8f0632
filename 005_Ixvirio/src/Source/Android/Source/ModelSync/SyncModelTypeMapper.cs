/*
 * Holds one static lookup from the ten model types that ModelSyncService has sync contexts for to
 * their SyncModelEntity values; it does no other work.
 */
using System;
using System.Collections.Generic;
using Ixvirio.Model;

namespace Ixvirio.Source.Android.Source.ModelSync {
    /// <summary>
    /// Maps each synced model type to the entity code stored in the SyncInformation table.
    /// </summary>
    public static class SyncModelTypeMapper {
        /// <summary>
        /// Keys are exact Type objects, so a subclass of a listed model finds no entry. Version and
        /// SocioData, which ModelSyncService also sends, have no entry here.
        /// </summary>
        public static readonly IDictionary<Type, SyncModelEntity> Types = new Dictionary<Type, SyncModelEntity> {
            { typeof(Section), SyncModelEntity.Section },
            { typeof(Timeframe), SyncModelEntity.Timeframe },
            { typeof(TimeframeTemplate), SyncModelEntity.TimeframeTemplate },
            { typeof(Evaluation), SyncModelEntity.Evaluation },
            { typeof(DailyEvaluation), SyncModelEntity.DailyEvaluation },
            { typeof(Answer), SyncModelEntity.Answer },
            { typeof(WeekTemplate), SyncModelEntity.WeekTemplate },
            { typeof(Aim), SyncModelEntity.Aim },
            { typeof(Barrier), SyncModelEntity.Barrier },
            { typeof(Task), SyncModelEntity.Task },
        };
    }
}
