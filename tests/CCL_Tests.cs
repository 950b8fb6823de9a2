/*
 * xUnit tests that build a small Revit document in the constructor and drive CCL_ViewModel and
 * CCL_Model the way the command does. xUnit makes a new instance for each test, so each test gets
 * its own document: a plan owning the color legend group of three items, a group with another
 * name, a same-named group in a section view, and two legend views. Open joins the model to the
 * view model for a chosen active view, and the tests check the listed groups and legend views, the
 * copy into a legend view, the close event, and the manifest and icon in the build output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Copy_Color_Legend;
using Copy_Color_Legend.Model;
using Copy_Color_Legend.ViewModel;
using Xunit;

public class CCL_Tests
{
    readonly Document doc = new Document();
    readonly UIDocument uidoc;
    readonly ViewPlan plan;
    readonly View section, legend_b;
    readonly Group group;

    // An active plan view with a color legend group, another group, and two legend views beside a section view.
    public CCL_Tests()
    {
        uidoc = new UIDocument(doc);
        Category groups = doc.Settings.Categories.get_Item(BuiltInCategory.OST_IOSDetailGroups);
        plan = doc.Add(new ViewPlan { Name = "Level 1", ViewType = ViewType.FloorPlan });
        section = doc.Add(new ViewSection { Name = "Section 1", ViewType = ViewType.Section });
        doc.Add(new View { Name = "Legend A", ViewType = ViewType.Legend });
        legend_b = doc.Add(new View { Name = "Legend B", ViewType = ViewType.Legend });
        group = doc.Add(new Group { Name = "NV Color Fill Legend", Category = groups, OwnerViewId = plan.Id });
        // A group of the same category but with another name, which the first test expects to be
        // left out of Groups.
        doc.Add(new Group { Name = "Other Group", Category = groups, OwnerViewId = plan.Id });
        // This group has the legend's name but is owned by the section, so it is not listed while
        // the plan is active.
        doc.Add(new Group { Name = "NV Color Fill Legend", Category = groups, OwnerViewId = section.Id });
        using (var t = new Transaction(doc))
        {
            t.Start();
            // Item 3 gets no colour, so no override is set and its copy must come out with an
            // invalid colour.
            foreach (var (value, color) in new[] { ("1", new Color(255, 0, 0)), ("2", new Color(0, 0, 255)), ("3", null) })
            {
                var item = doc.Add(new FamilyInstance { OwnerViewId = plan.Id });
                item.Parameters["Value"] = value;
                var nested = doc.Add(new FamilyInstance { OwnerViewId = plan.Id, SuperComponent = item });
                group.MemberIds.AddRange(new[] { item.Id, nested.Id });
                if (color != null)
                    plan.SetElementOverrides(nested.Id, new OverrideGraphicSettings().SetSurfaceBackgroundPatternColor(color));
            }
            t.Commit();
        }
    }

    // Joined as CCL_Application.Execute joins them.
    CCL_ViewModel Open(View active_view)
    {
        uidoc.ActiveView = active_view;
        var commandData = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = uidoc } };
        CCL_ViewModel cd = new CCL_ViewModel();
        cd.CCL_Model = new CCL_Model(commandData);
        cd.CCL_Model.PropertyChanged += cd.Model_PropertyChanged;
        return cd;
    }

    [Fact]
    public void Lists_the_color_legend_groups_of_the_active_view_and_the_legend_views()
    {
        CCL_ViewModel cd = Open(plan);
        // Each group is shown as its name with its id in brackets, e.g. NV Color Fill Legend (5),
        // because the plan, the section and the two legends take ids 1 to 4.
        Assert.Equal(new[] { "NV Color Fill Legend (" + group.Id + ")" }, cd.Groups.Select(g => g.ToString()));
        Assert.Equal(new[] { "Legend A", "Legend B" }, cd.LegendViews.Select(v => v.ToString()));
        Assert.True(cd.CopyEnabled);

        // A legend view owns no legend group, so nothing is listed and copying is disabled.
        cd = Open(legend_b);
        Assert.Empty(cd.Groups);
        Assert.False(cd.CopyEnabled);
    }

    [Fact]
    public void Copy_puts_the_group_into_the_legend_view_and_colors_each_item_as_its_source()
    {
        CCL_ViewModel cd = Open(plan);
        cd.SelectedLegendViewIndex = 1;
        cd.ButtonCopy.Execute(null);

        Assert.Same(legend_b, uidoc.ActiveView);
        Group copy = new FilteredElementCollector(doc, legend_b.Id).ToElements().OfType<Group>().Single();
        Assert.NotEqual(group.Id, copy.Id);
        var colors = copy.GetMemberIds().Select(doc.GetElement).OfType<FamilyInstance>().Where(i => i.SuperComponent != null)
            .ToDictionary(i => i.SuperComponent.LookupParameter("Value").AsString(), i => legend_b.GetElementOverrides(i.Id).SurfaceBackgroundPatternColor);
        Assert.Equal(new[] { "1", "2", "3" }, colors.Keys);
        Assert.Equal(new byte[] { 255, 0, 0 }, new[] { colors["1"].Red, colors["1"].Green, colors["1"].Blue });
        Assert.Equal(new byte[] { 0, 0, 255 }, new[] { colors["2"].Red, colors["2"].Green, colors["2"].Blue });
        Assert.False(colors["3"].IsValid);
    }

    [Fact]
    public void Close_raises_OnRequestClose()
    {
        CCL_ViewModel cd = Open(plan);
        bool closed = false;
        cd.CCL_Model.OnRequestClose += (s, e) => closed = true;
        cd.ButtonClose.Execute(null);
        Assert.True(closed);
    }

    [Fact]
    public void The_manifest_names_the_ribbon_application_and_the_icon_stands_beside_its_assembly()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        // The manifest and the icon are read from the test's base directory, so both must be
        // copied to the build output.
        XElement add_in = XDocument.Load(Path.Combine(folder, "Copy_Color_Legend.addin")).Root.Element("AddIn");
        var assembly = typeof(CCL_ApplicationRibbon).Assembly;
        Assert.Equal(Path.GetFileName(assembly.Location), add_in.Element("Assembly").Value);
        Assert.True(typeof(IExternalApplication).IsAssignableFrom(assembly.GetType(add_in.Element("FullClassName").Value)));

        byte[] png = File.ReadAllBytes(Path.Combine(folder, "telsatra_32.png"));
        // In the PNG format, bytes 0-3 are the signature and bytes 16-23 are the big-endian width
        // and height from the IHDR chunk, so this asserts a 32 by 32 image.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0, 0, 0, 32, 0, 0, 0, 32 },
            png.Take(4).Concat(png.Skip(16).Take(8)));
    }
}
