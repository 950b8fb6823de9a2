using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Windows.Media;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Attributes;

namespace Copy_Color_Legend
{

    /// <summary>
    /// Runs at Revit startup and adds one button that launches CCL_Application from this same
    /// assembly.
    /// </summary>
    public class CCL_ApplicationRibbon : IExternalApplication
    {
        /// <summary>
        /// The button's assembly path and the icon folder both come from where this DLL is loaded,
        /// so the 32-pixel icon must sit next to the DLL.
        /// </summary>
        static string AddInPath = typeof(CCL_ApplicationRibbon).Assembly.Location;

        static string ButtonIconsFolder = Path.GetDirectoryName(AddInPath);
        public Result OnStartup(UIControlledApplication application)
        {
            //Tooltip
            const string tooltip_message = "45";
            // Create and fill the CCL Button's properties
            var pushButtonData = new PushButtonData("Copy Color Legend", "Copy Color Legend", AddInPath, "Copy_Color_Legend.CCL_Application")
            {
                LargeImage = new BitmapImage(
                    new Uri(Path.Combine(
                    ButtonIconsFolder, "telsatra_32.png"), UriKind.Absolute))
            };
            // Try to create a tab for Telsatra Labs
            try
            {
                // CreateRibbonTab throws ArgumentException when the tab already exists; the catch
                // block then reuses or creates the tools panel instead.
                application.CreateRibbonTab("Telsatra Labs");
                RibbonPanel ribbonPanel = application.CreateRibbonPanel("Telsatra Labs", "Telsatra Labs Tools");
                // Title is the text shown on the ribbon, while Name is the key matched in the
                // catch block below.
                ribbonPanel.Title = "Tools";
                ribbonPanel.Name = "Telsatra Labs Tools";
                pushButtonData.ToolTip = tooltip_message;
                ribbonPanel.AddItem(pushButtonData);
            }

            // However if the tab already exists I get an ArgumentException, catch it
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // Set status to false if panel is already existent
                bool panelExists = false;

                // Iterate thru existing panels
                foreach (RibbonPanel panel in application.GetRibbonPanels("Telsatra Labs"))
                {
                    // If RibbonPanel Name equals the specified name, the tools panel already exists so add button to it.
                    if (panel.Name.Equals("Telsatra Labs Tools"))
                    {
                        // Each branch sets its own tooltip, so the text shown depends on which
                        // path added the button.
                        const string tooltip_message2 = "60";
                        pushButtonData.ToolTip = tooltip_message2;
                        panel.AddItem(pushButtonData);
                        panelExists = true;
                        // Stopping at the first matching panel adds the button only once.
                        break;
                    }
                }
                // If the tools RibbonPanel doesn't exist, create panel.
                if (!panelExists)
                {
                    // Reached when the tab exists but holds no panel with this name.
                    RibbonPanel ribbonPanel = application.CreateRibbonPanel("Telsatra Labs", "Telsatra Labs Tools");
                    ribbonPanel.Title = "Tools";
                    const string tooltip_message3 = "70";
                    pushButtonData.ToolTip = tooltip_message3;
                    ribbonPanel.AddItem(pushButtonData);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Nothing was registered that needs releasing at shutdown.
        /// </summary>
        public Result OnShutdown(UIControlledApplication a)
        {
            return Result.Succeeded;
        }
    }
}
