/*
 * Describes widget items, each with id, title, begin, duration and an in-progress flag, loaded
 * through an Android context.
 */
namespace Ixvirio.Source.Android {
    using System.Collections.Generic;
    using global::Android.Content;

    public interface IWidgetItem {
        int Id { get; set; }
        string Title { get; set; }
        System.DateTime Begin { get; set; }
        System.TimeSpan Duration { get; set; }

        bool IsInProgress { get; }
    }

    public interface IWidgetItemProvider {
        IEnumerable<IWidgetItem> Load( Context context );
    }
}
