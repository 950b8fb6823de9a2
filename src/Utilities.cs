/*
 * Static helpers for Revit element queries, line styles, face selection and view-type checks. The
 * collectors return element instances rather than types, except the type variant. The in-view
 * variant limits results to elements visible in one view. get_line_style_by_name is the lookup
 * CreateLineStyle uses to skip existing styles, and the check methods return true when the command
 * should stop.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Copy_Color_Legend
{
    internal class Utilities
    {

        #region ELEMENTS
        public static IList<Element> getElements_of_category(BuiltInCategory kategori, Document doc)
        {
            ElementCategoryFilter ECF = new ElementCategoryFilter(kategori);
            // Returns element instances only; element types of the category are excluded.
            return new FilteredElementCollector(doc).WherePasses(ECF).WhereElementIsNotElementType().ToElements();
        }
        public static IList<Element> getElementTypes_of_category(BuiltInCategory kategori, Document doc)
        {
            ElementCategoryFilter ECF = new ElementCategoryFilter(kategori);
            // Counterpart of the method above, returning the category's element types instead of
            // instances.
            return new FilteredElementCollector(doc).WherePasses(ECF).WhereElementIsElementType().ToElements();
        }
        public static IList<Element> get_elements_of_category_in_view(BuiltInCategory kategori, Autodesk.Revit.DB.View view, Document doc)
        {
            ElementCategoryFilter ECF = new ElementCategoryFilter(kategori);
            // Passing the view id restricts the collector to elements visible in that view.
            return new FilteredElementCollector(doc, view.Id).WherePasses(ECF).WhereElementIsNotElementType().ToElements();
        }
        public static IList<Element> get_elements_of_class(Type elementClass, Document doc)
        {
            // Filters by .NET class, so typeof(View) yields all view instances, legends included,
            // which the model then narrows by view type.
            return new FilteredElementCollector(doc).OfClass(elementClass).WhereElementIsNotElementType().ToElements();
        }
        #endregion ELEMENTS
        public static GraphicsStyle get_line_style_by_name(string style_name, Document doc)
        {
            Categories categories = doc.Settings.Categories;
            Category category = categories.get_Item(BuiltInCategory.OST_Lines);
            CategoryNameMap subcategories = category.SubCategories;

            GraphicsStyle gs = null;
            // There is no break, so if several subcategories share the name the last one wins;
            // null is returned when none match.
            foreach (Category c in subcategories)
            {
                if (c.Name == style_name)
                {
                    gs = c.GetGraphicsStyle(GraphicsStyleType.Projection);
                }
            }

            return gs;
        }
        #region MODEL GEOMETRY
        public static void CreateLineStyle(string linestylename, Document doc) // create a new Line Style
        {
            // Does nothing when a style of that name already exists, so repeated calls add no
            // duplicate subcategory.
            if (get_line_style_by_name(linestylename, doc) == null)
            {
                using (Transaction trx = new Transaction(doc))
                {
                    trx.Start("Create LineStyle " + linestylename);
                    Categories categories = doc.Settings.Categories;
                    Category category = categories.get_Item(BuiltInCategory.OST_Lines);
                    Category subcategory = categories.NewSubcategory(category, linestylename);
                    doc.Regenerate();
                    // Every style created here gets line weight 1 in projection and black (0,0,0)
                    // colour.
                    subcategory.SetLineWeight(1, GraphicsStyleType.Projection);
                    subcategory.LineColor = new Autodesk.Revit.DB.Color(0, 0, 0);
                    trx.Commit();
                }
            }
        }

        public static IList<PlanarFace> get_vertical_planefaces(FaceArray faces)
        {
            IList<PlanarFace> planefaces = new List<PlanarFace>();
            foreach (Face face in faces)
            {
                if (face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    // Keeps any planar face whose normal is neither straight up nor straight down,
                    // so sloped faces count as well as vertical ones.
                    if (pf != null && !pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ) && !pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                    {
                        planefaces.Add(pf);
                    }
                }
            }
            return planefaces;
        }
        public static PlanarFace get_top_planeface(FaceArray faces)
        {
            PlanarFace planeface = null;
            foreach (Face face in faces)
            {
                if (face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    if (pf != null && pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        // Returns the first face whose normal is +Z, and null when no face points
                        // straight up.
                        return pf;
                    }
                }
            }
            return planeface;
        }

        #endregion MODEL GEOMETRY


        # region CHECK VIEW TYPES
        /// <summary>
        /// Returns true to mean abort: a non-plan view shows a failure dialog and yields true,
        /// while a plan view yields false.
        /// </summary>
        public static bool check_plan_view(Autodesk.Revit.DB.View active_view)
        {
            bool execution_aborted = false;
            if (active_view is ViewPlan)
            {
                execution_aborted = false;
            }
            else
            {
                execution_aborted = true;
                TaskDialog.Show("Failure", "Please use this command in a Plan View!");
            }
            return execution_aborted;
        }
        /// <summary>
        /// Same contract as check_plan_view, but for section views.
        /// </summary>
        public static bool check_section_view(Autodesk.Revit.DB.View active_view)
        {
            bool execution_aborted = false;
            if (active_view is ViewSection)
            {
                execution_aborted = false;
            }
            else
            {
                execution_aborted = true;
                TaskDialog.Show("Failure", "Please use this command in a Section View!");
            }
            return execution_aborted;
        }
        #endregion CHECK VIEW TYPES

    }
}
