/*
 * Styles a form row can take: plain keys, toggles, sortable rows, color tags, inputs and a rating
 * bar.
 */
namespace Melsalor.Adapters.FormularBuilder
{
    public enum ItemStyle
    {
        KeyOnly,
        KeyDeletable,
        ArrowRight,
        Value,
        Toggle,
        Sortable,
        SortableClickable,
        ColorTag,
        ColorRow,
        TextInput,
        NumberInput,
        MultiLineTextView,
        RatingBar
    }
}
