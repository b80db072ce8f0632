/*
 * Help topics valued 0 to 23 in declaration order. They cover the app description, sections, the
 * template week, the calendar, the timeframe, statistics, the questionnaire, the to-do list and
 * menu introductions.
 */
namespace Melsalor.Help
{
    public enum Guidance
    {
        AppDescription,
        LeadToSectionOverview,
        ChangeSectionIntroduction,
        AddSectionIntroduction,
        CreateSectionTasks,
        CreateSectionBarrier,
        CreateTemplateWeekEntry,
        TemplateWeekIntroduction,
        TemplateWeekIntroduceStatistics,
        TemplateWeekIntroduceCalendar,
        CalendarIntroduction,
        CalendarIntroduceTemplateCopy,
        CalendarIntroduceTodo,
        TimeframeIntroduction,
        StatisticsWellbeing,
        StatisticsDepression,
        StatisticsBalance,
        QuestionnaireIntroduction,
        TodoIntroduction,
        TodoIntroduceTimeframe,
        TodoIntroduceTimeframeAdd,
        MenuIntroduceSections,
        MenuIntroduceCalendar,
        MenuIntroduceTemplateWeek
    }
}
