/*
 * Holds the state behind the copy window and performs the copy. The constructor reads the active
 * document and view and fills two lists: detail groups in that view with one fixed name, and every
 * legend view. Copying is enabled only when both lists have entries. The view model binds to these
 * lists and to the two selected indices, and its commands call button_copy or button_close.
 * Copying duplicates the chosen group into the chosen legend view, then carries each member's
 * background colour override across by matching nested items on their parent's "Value" parameter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.ComponentModel;
using Autodesk.Revit.UI;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Copy_Color_Legend.Model
{
    public class CCL_Model : INotifyPropertyChanged
    {
        public bool copy_enabled;
        public int selected_group_index;
        public int selected_legendview_index;

        Autodesk.Revit.DB.Document doc;
        UIDocument uidoc;
        Autodesk.Revit.ApplicationServices.Application app;
        /// <summary>
        /// Captured once at construction, so the copy reads overrides from this view even after the
        /// active view changes.
        /// </summary>
        Autodesk.Revit.DB.View active_view;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler OnRequestClose;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));
        }

		public ObservableCollection<ComboItem> groups = new ObservableCollection<ComboItem>();
        public ObservableCollection<ComboItem> legendviews = new ObservableCollection<ComboItem>();

        public CCL_Model(ExternalCommandData commandData)
        {
            // Gathering variables
            this.doc = commandData.Application.ActiveUIDocument.Document;
            this.uidoc = commandData.Application.ActiveUIDocument;

            this.active_view = uidoc.ActiveGraphicalView;

            fill_groups_in_view();
            fill_legend_views();

            // With either list empty the copy stays disabled, since button_copy indexes into both
            // lists.
            if (groups.Count > 0 && legendviews.Count > 0)
            {
                copy_enabled = true;
            }
        }

        #region COMBOBOX

        public class ComboItem // Helper class for Combobox content
		{
			public string Name { get; set; }
			public String Text;
			public ElementId Id;

			public Autodesk.Revit.DB.View View { get; set; }
			public Group Group { get; set; }

			public override string ToString()
			{
				return Text;
			}
		}

		public void fill_groups_in_view()
		{
			IList<Element> detail_groups = Utilities.get_elements_of_category_in_view(BuiltInCategory.OST_IOSDetailGroups, active_view, doc);

            groups.Clear();
			foreach (Element e in detail_groups)
			{
				if (e is Group)
				{
                    // Only groups with this exact name are offered, and the Text shows both name
                    // and id so same-named groups stay apart.
                    if (e.Name == "NV Color Fill Legend")
                    {
                        ComboItem cb = new ComboItem();
                        cb.Text = e.Name + " (" + e.Id.ToString() + ")";
                        cb.Id = e.Id;
                        cb.Group = e as Group;
                        groups.Add(cb);
                        
                    }
				}
			}
		}
		public void fill_legend_views()
		{
			List<Autodesk.Revit.DB.View> legend_views_in_doc = Utilities.get_elements_of_class(typeof(Autodesk.Revit.DB.View), doc).Cast<Autodesk.Revit.DB.View>().Where(x => x.ViewType == ViewType.Legend).ToList();

            legendviews.Clear();
			foreach (Element e in legend_views_in_doc)
			{
				ComboItem cb = new ComboItem();
				cb.Text = e.Name;
				cb.Id = e.Id;
				cb.View = e as Autodesk.Revit.DB.View;
				legendviews.Add(cb);
			}
		}


        #endregion COMBOBOX
        #region INTERACTION

        public void button_close()
        {
            OnRequestClose(this, new EventArgs());
        }
        /// <summary>
        /// Both selected indices index straight into their lists, so each must lie within its
        /// list's range when this runs.
        /// </summary>
        public void button_copy()
        {
            ICollection<ElementId> new_group;
            Autodesk.Revit.DB.View legend_view = legendviews[selected_legendview_index].View;
            Group source_group = groups[selected_group_index].Group;
            using (Transaction t = new Transaction(doc, "Copy Color Legend - Copying"))
            {
                t.Start();
                ElementId[] elementsToCopy = new ElementId[] { source_group.Id };
                CopyPasteOptions options = new CopyPasteOptions();
                // The identity transform places the copy at the same coordinates in the legend
                // view as in the source view.
                new_group = ElementTransformUtils.CopyElements(active_view, elementsToCopy, legend_view, Transform.Identity, options);
                t.Commit();
            }
            // The legend view is made active before the second transaction because the overrides
            // below are written to the active graphical view.
            uidoc.RequestViewChange(legend_view);
            uidoc.ActiveView = legend_view;
            uidoc.RefreshActiveView();

            if (new_group.Count > 0)
            {
                using (Transaction t = new Transaction(doc, "Copy Color Legend - Coloring"))
                {
                    t.Start();
                    Group copied_group = doc.GetElement(new_group.First()) as Group;

                    // Nested items of the copied group
                    IList<FamilyInstance> copied_items = new List<FamilyInstance>();
                    foreach (ElementId member_id in copied_group.GetMemberIds())
                    {
                        FamilyInstance copied_member = doc.GetElement(member_id) as FamilyInstance;
                        // Only nested instances, those with a parent component, are kept, because
                        // only they are matched below.
                        if (copied_member != null && copied_member.SuperComponent != null)
                        {
                            copied_items.Add(copied_member);
                        }
                    }

                    // Transfer the background color of each source item to the matching copied item
                    foreach (ElementId member_id in source_group.GetMemberIds())
                    {
                        FamilyInstance group_member = doc.GetElement(member_id) as FamilyInstance;
                        OverrideGraphicSettings overrides = active_view.GetElementOverrides(member_id);
                        if (overrides.SurfaceBackgroundPatternColor.IsValid
                            && group_member != null && group_member.SuperComponent != null)
                        {
                            // Matches on the parent's Value string: a source item whose parent has
                            // Value A is paired with the first copied item whose parent also has
                            // Value A. With duplicate values, that first copied item receives each
                            // override in turn and the last one written stays.
                            FamilyInstance match = copied_items.FirstOrDefault(s => s.SuperComponent.LookupParameter("Value").AsString() == group_member.SuperComponent.LookupParameter("Value").AsString());
                            if (match != null)
                            {
                                // Written to the active view, which is now the legend view, while
                                // the settings were read from the source view.
                                uidoc.ActiveGraphicalView.SetElementOverrides(match.Id, overrides);
                            }
                        }
                    }
                    t.Commit();
                }
                uidoc.RequestViewChange(legend_view);
                uidoc.ActiveView = legend_view;
                uidoc.RefreshActiveView();
            }
        }
        #endregion INTERACTION
    }
}
