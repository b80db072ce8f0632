/*
 * Kinds of user action that view creators report through onActionTriggered and onValueSelected:
 * clicks, selection changes, edits, deletes, swaps, moves, ratings and text changes.
 */
namespace Melsalor.Adapters
{
    public enum TriggerAction
    {
        HeaderClicked,
        ItemClicked,
        FooterClicked,
        ItemSelected,
        ItemUnselected,
        ItemEdit,
        ItemDeleted,
        ItemsSwapped,
        HeaderSelected,
        HeaderUnselected,
        SliderValueSelected,
        MoveInvoked,
        RatingGiven,
        TextChanged
    }
}
