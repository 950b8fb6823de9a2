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
    [Transaction(TransactionMode.Manual)]
    public class CCL_Application : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            InitializeMaterialDesign();
            CCL_ViewModel cd = new CCL_ViewModel();
            cd.CCL_Model = new CCL_Model(commandData);
            cd.CCL_Model.PropertyChanged += cd.Model_PropertyChanged;
            // Defining our window and using our styles
            using (var wpf_window = new CCL_View())
            {
                // Get executing window as a parent, automatically gets passed in.
                var helper = new WindowInteropHelper(wpf_window) { Owner = Process.GetCurrentProcess().MainWindowHandle };
                wpf_window.DataContext = cd;
                cd.CCL_Model.OnRequestClose += (s, e) => wpf_window.Dispose();
                wpf_window.ShowDialog();
            }
            return Result.Succeeded;
        }
        void InitializeMaterialDesign()
        {
            new Card(); // full Design.MaterialDesignThemes.Wpf;
            new Hue("Dummy", Colors.Black, Colors.White); // full MaterialDesignColors;
            ColorZoneAssist.SetMode(new System.Windows.Controls.GroupBox(), ColorZoneMode.Standard);
            // force a reference to the assembly for PT resolution
            var dummy = new Hue("name", System.Windows.Media.Color.FromArgb(1, 2, 3, 4),
                System.Windows.Media.Color.FromArgb(1, 5, 6, 7));
        }
    }
}
