namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
    /// <summary>
    /// Constructing each step registers it, which is why the instances are not kept.
    /// </summary>
    public static class Updater
    {
        public static void Prepare()
        {
            // The order here is the order of registration, and later steps rely on tables and
            // columns from earlier ones.
            new DatabaseSetup();
            new TemplateWeekUpdate();
            new SurveysCompletedStructureUpdate();
            new ClearTemplateWeek();
            new TimeframeTemplateAddLastChange();
            new NewSyncStructure();
            new InsertDefaultValuesForSync();
            new UpdateDefaultValues1();
            new AddIsEvaluatedFieldToTimeframeModel();
        }
    }
}
