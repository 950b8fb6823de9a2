/*
 * Connects the window to the model. Each bindable property reads or writes a field on the model
 * directly, and each button command calls one model method. None of the properties raise change
 * notifications, so values other than the observable collections reach the window only when it
 * reads them. The model must be assigned before the window binds, because every property
 * dereferences it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Copy_Color_Legend.Model;

namespace Copy_Color_Legend.ViewModel
{
    public class CCL_ViewModel: INotifyPropertyChanged

	{
		#region PROPERTIES
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));
        }
        public string ApplicationTitle
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                var productName = FileVersionInfo.GetVersionInfo(assembly.Location).ProductName;
                var version = assembly.GetName().Version;

                return productName + String.Format(" v{0}.{1}.{2}",
                    version.Major, version.Minor, version.Build) + " * PREVIEW DEVELOPMENT VERSION *";
            }
        }
        public ObservableCollection<CCL_Model.ComboItem> Groups
        {
            get { return CCL_Model.groups; }
            // Setters replace the model's collection object itself, so the model's fill methods
            // then work on the new collection.
            set { CCL_Model.groups = value; }
        }
        public ObservableCollection<CCL_Model.ComboItem> LegendViews
        {
            get { return CCL_Model.legendviews; }
            set { CCL_Model.legendviews = value; }
        }

        public int SelectedGroupIndex
        {
            get { return CCL_Model.selected_group_index; }
            // Indices go straight into the model, where button_copy uses them to index the lists.
            set { CCL_Model.selected_group_index = value; }
        }
        public int SelectedLegendViewIndex
        {
            get { return CCL_Model.selected_legendview_index; }
            set { CCL_Model.selected_legendview_index = value; }
        }

        public bool CopyEnabled
        {
            get { return CCL_Model.copy_enabled; }
            set { CCL_Model.copy_enabled = value; }
        }

        internal CCL_Model CCL_Model { get; set; }



        #endregion PROPERTIES

        #region COMMANDS
        public ICommand ButtonClose
        {
            get
            {
                // A new command object is built on each read, and with no predicate it can always
                // execute.
                return new RelayCommand(o => this.CCL_Model.button_close());
            }
        }
        public ICommand ButtonCopy
        {
            get
            {
                return new RelayCommand(o => this.CCL_Model.button_copy());
            }
        }
        #endregion COMMANDS

        public void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        public class RelayCommand : ICommand
        {
            private readonly Action<object> _execute;
            private readonly Predicate<object> _canExecute;

            /// <summary>
            /// Creates a new command.
            /// </summary>
            /// <param name="execute">The execution logic.</param>
            /// <param name="canExecute">The execution status logic.</param>
            public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
            {
                // A command must have an action, so a null one fails at construction rather than
                // on the first click.
                if (execute == null)
                    throw new ArgumentNullException("execute");

                _execute = execute;
                _canExecute = canExecute;
            }

            public bool CanExecute(object parameter)
            {
                return _canExecute == null || _canExecute(parameter);
            }

            /// <summary>
            /// Occurs when changes occur that affect whether or not the command should execute.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                // Ties the event to WPF's global requery, so CanExecute is re-evaluated whenever
                // WPF suggests it rather than on demand.
                add => CommandManager.RequerySuggested += value;
                remove => CommandManager.RequerySuggested -= value;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">A user defined data value that can be used by the command.</param>
            public void Execute(object parameter)
            {
                // A null parameter is replaced by the string "<N/A>" before it reaches the action.
                _execute(parameter ?? "<N/A>");
            }
        }
    }
}
