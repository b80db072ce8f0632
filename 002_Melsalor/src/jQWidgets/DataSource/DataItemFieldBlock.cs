/*
 * Plain public-field holders: a field name, and a data series' field, display text and color.
 */
namespace jQWidgets.DataSource
{
    public class DataItemFieldBlock
    {
        public string name;
    }

    public class DataItemSeriesBlock
    {
        public string dataField;
        public string displayText;
        public string color;
    }
}
