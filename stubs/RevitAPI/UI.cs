// A plain stand-in for Revit's API (Autodesk.Revit.UI): Revit is the host program and no registry
// serves it. It holds only what the add-in calls, and the least needed to host it.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Only Succeeded here; Revit's Result also has Cancelled and Failed.
    /// </summary>
    public enum Result { Succeeded }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; }
        public View ActiveView { get; set; }
        public View ActiveGraphicalView => ActiveView;
        /// <summary>
        /// Does nothing here, unlike Revit, which asks to switch the active view.
        /// </summary>
        public void RequestViewChange(View view) { }
        public void RefreshActiveView() { }
    }

    public class UIControlledApplication
    {
        readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        public void CreateRibbonTab(string tabName)
        {
            if (tabs.ContainsKey(tabName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The tab " + tabName + " already exists.");
            tabs[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel { Name = panelName, Title = panelName };
            tabs[tabName].Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => tabs[tabName];
    }

    public class RibbonPanel
    {
        readonly List<PushButtonData> items = new List<PushButtonData>();
        public string Name { get; set; }
        public string Title { get; set; }
        public void AddItem(PushButtonData itemData) { items.Add(itemData); }
        public IList<PushButtonData> GetItems() => items;
    }

    public class PushButtonData
    {
        /// <summary>
        /// Keeps only the text; the name, assembly and class, which Revit uses to run the command,
        /// are ignored.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) { Text = text; }

        public string Text { get; }
        public ImageSource LargeImage { get; set; }
        public string ToolTip { get; set; }
    }

    public static class TaskDialog
    {
        public static void Show(string title, string mainInstruction) { Console.WriteLine(title + ": " + mainInstruction); }
    }
}
