/*
 * Runs the command when its button is pressed. It first loads the MaterialDesign theme assemblies,
 * then builds a model from the active document and wraps it in a view model. It then shows the
 * window modally, owned by the main application window, until the model asks it to close. The
 * model must exist before the window is shown, because its constructor fills the lists the window
 * binds to.
 */
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Diagnostics;
using System.Windows.Interop;
using Copy_Color_Legend.ViewModel;
using Copy_Color_Legend.View;
using Copy_Color_Legend.Model;
using MaterialDesignThemes.Wpf;
using System.Windows.Media;
using MaterialDesignColors;

namespace Copy_Color_Legend
{
    /// <summary>
    /// Manual mode means the command opens its own transactions, which the copy action does.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CCL_Application : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            InitializeMaterialDesign();
            CCL_ViewModel view_model = new CCL_ViewModel();
            view_model.CCL_Model = new CCL_Model(commandData);
            view_model.CCL_Model.PropertyChanged += view_model.Model_PropertyChanged;
            // Defining our window and using our styles
            using (var wpf_window = new CCL_View())
            {
                // Get executing window as a parent, automatically gets passed in.
                new WindowInteropHelper(wpf_window) { Owner = Process.GetCurrentProcess().MainWindowHandle };
                wpf_window.DataContext = view_model;
                // Closing the window ends ShowDialog, so the close button returns control here.
                view_model.CCL_Model.OnRequestClose += (s, e) => wpf_window.Dispose();
                wpf_window.ShowDialog();
            }
            return Result.Succeeded;
        }
        void InitializeMaterialDesign()
        {
            new Card(); // loads MaterialDesignThemes.Wpf
            new Hue("Dummy", Colors.Black, Colors.White); // loads MaterialDesignColors
            ColorZoneAssist.SetMode(new System.Windows.Controls.GroupBox(), ColorZoneMode.Standard);
            // force a reference to the assembly for PT resolution
            new Hue("name", System.Windows.Media.Color.FromArgb(1, 2, 3, 4),
                System.Windows.Media.Color.FromArgb(1, 5, 6, 7));
        }
    }
}
