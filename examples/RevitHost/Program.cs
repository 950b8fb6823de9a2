// Plays Revit's part for the add-in with the Revit stand-in from stubs/: starts the ribbon, opens the
// dialog on a small document and, when it closes, prints the items of the legend view with their colours.
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Copy_Color_Legend;

static class Program
{
    [STAThread]
    static void Main()
    {
        var application = new UIControlledApplication();
        var ribbon = new CCL_ApplicationRibbon();
        ribbon.OnStartup(application);
        foreach (RibbonPanel panel in application.GetRibbonPanels("Telsatra Labs"))
            Console.WriteLine("Panel " + panel.Name + " (" + panel.Title + "): " + string.Join(", ", panel.GetItems().Select(i => i.Text)));

        var doc = new Document();
        var plan = doc.Add(new ViewPlan { Name = "Level 1", ViewType = ViewType.FloorPlan });
        var legend = doc.Add(new View { Name = "Color Legend", ViewType = ViewType.Legend });
        var group = doc.Add(new Group { Name = "NV Color Fill Legend", OwnerViewId = plan.Id,
            Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_IOSDetailGroups) });
        // SetElementOverrides checks that the document is modifiable, so the overrides below would
        // throw InvalidOperationException outside Start and Commit.
        using (var t = new Transaction(doc))
        {
            t.Start();
            foreach (var (value, color) in new[] { ("Office", new Color(255, 200, 0)), ("Storage", new Color(0, 120, 255)) })
            {
                // Each legend item carries the Value parameter, while its nested fill instance,
                // pointing back through SuperComponent, holds the colour override.
                var item = doc.Add(new FamilyInstance { Name = "Legend item " + value, OwnerViewId = plan.Id });
                item.Parameters["Value"] = value;
                var nested = doc.Add(new FamilyInstance { Name = value + " fill", OwnerViewId = plan.Id, SuperComponent = item });
                group.MemberIds.AddRange(new[] { item.Id, nested.Id });
                plan.SetElementOverrides(nested.Id, new OverrideGraphicSettings().SetSurfaceBackgroundPatternColor(color));
            }
            t.Commit();
        }

        // The active view is the plan that owns the group; the tests show that an active view
        // without such a group lists none.
        var commandData = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument(doc) { ActiveView = plan } } };
        string message = null;
        new CCL_Application().Execute(commandData, ref message, new ElementSet());
        foreach (Element e in new FilteredElementCollector(doc, legend.Id).ToElements())
        {
            // An element without an override gets fresh settings whose colour is
            // InvalidColorValue, so the copied group and the legend items print no colour.
            Color c = legend.GetElementOverrides(e.Id).SurfaceBackgroundPatternColor;
            Console.WriteLine(e.Name + " (" + e.Id + "): " + (c.IsValid ? c.Red + "," + c.Green + "," + c.Blue : "no colour"));
        }
        ribbon.OnShutdown(application);
    }
}
