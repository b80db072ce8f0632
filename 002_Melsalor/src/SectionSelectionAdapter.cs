/*
 * Backs a checkbox list of sections. The items come from SectionCheckboxItemProvider when the
 * adapter is built, and each row shows the section's color swatch, name and checked state.
 * Toggling a row writes the flag back to its item and raises OnValueChanged. GetSelectedSections
 * then filters the items by that flag, which is how SectionSelectDialog reports the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Ixvirio.Model;

namespace Melsalor
{
    internal class SectionCheckboxItem : ISectionCheckboxItem
    {
        public Section Section { get; set; }
        public bool Checked { get; set; }
    }

    public class SectionSelectionAdapter : BaseAdapter
    {
        public delegate void onValueChanged(int position, bool _checked);
        public event onValueChanged OnValueChanged;

        private IEnumerable<ISectionCheckboxItem> items;
        private LayoutInflater Inflater;

        /// <summary>
        /// Count, item ids and row lookups all index into items by list position, so positions
        /// follow the provider's load order.
        /// </summary>
        public override int Count => items.ToList().Count;

        public SectionSelectionAdapter(LayoutInflater inflater)
        {
            Inflater = inflater;
            items = SectionCheckboxItemProvider.GetInstance().Load();
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            // Row ids are section ids rather than positions.
            return (long)items.ToList()[position].Section.Id;
        }

        public void SetSectionCheckboxChecked(int position, bool _checked)
        {
            items.ToList()[position].Checked = _checked;
        }

        public IEnumerable<Section> GetSelectedSections()
        {
            // This is a deferred LINQ query, so it reflects the Checked flags at the time it is
            // enumerated, not at the time of the call.
            return items
                .Where(x => x.Checked)
                .Select(x => x.Section);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (items.ToList().Count == 0)
                return null;

            var rowData = items.ToList()[position];
            View view = null;

            if (rowData != null)
            {
                // A new row is inflated on every call and convertView is not reused, so each
                // returned view carries its own CheckedChange handler.
                view = Inflater.Inflate(Resource.Layout.DailyScoreSelectionDialogListItem, parent, false);
                ImageView sectionColor = view.FindViewById<ImageView>(Resource.Id.sectionColor);
                LinearLayout rowContainer = view.FindViewById<LinearLayout>(Resource.Id.layoutContainer);
                CheckBox sectionCheckBox = view.FindViewById<CheckBox>(Resource.Id.sectionCheckBox);
                TextView sectionText = view.FindViewById<TextView>(Resource.Id.sectionText);

                sectionColor.SetBackgroundColor(ParseColorString(rowData.Section.Color.RGBCode));
                sectionCheckBox.Checked = rowData.Checked;
                sectionText.Text = rowData.Section.Bezeichnung;

                // The handler captures position, so the flag goes to the item at the index the row
                // was built from. It acts only when OnValueChanged has a subscriber.
                sectionCheckBox.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
                {
                    if (OnValueChanged != null)
                    {
                        items.ToList()[position].Checked = sectionCheckBox.Checked;
                        OnValueChanged(position, sectionCheckBox.Checked);
                    }
                };
            }

            return view;
        }

        /// <summary>
        /// Expects six hex digits with no leading '#'. For example, "FF8000" gives red 255, green
        /// 128 and blue 0. Any other length throws ArgumentException.
        /// </summary>
        private static Android.Graphics.Color ParseColorString(string rgb)
        {
            if (rgb.Length != 6)
                throw new System.ArgumentException("rgb bad format");

            var red = $"{rgb[0]}{rgb[1]}";
            var green = $"{rgb[2]}{rgb[3]}";
            var blue = $"{rgb[4]}{rgb[5]}";
            int r = System.Convert.ToInt32(red, 16);
            int g = System.Convert.ToInt32(green, 16);
            int b = System.Convert.ToInt32(blue, 16);
            return new Android.Graphics.Color(r, g, b);
        }
    }
}
